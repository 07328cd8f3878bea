/*
 * Builds a paged list by hand (a right arrow, a page label, a grid container and one item
 * template), fills it with 25 strings, then checks that tapping next page updates the label and
 * places the second page's items on the grid.
 */
using UnityEngine;
using Xunit;

public class ToolkitTests
{
    [Fact]
    public void TappingNextPageShowsTheNextItemsLaidOutByTheGrid()
    {
        GameObject Child(string name, Transform parent) { var go = new GameObject(name); go.transform.parent = parent; return go; }
        var root = new GameObject("pages");
        var list = root.AddComponent<PageItemContainer>();
        list.rightObj = Child("right", root.transform);
        list.txtObj = Child("page", root.transform);
        var label = list.txtObj.AddComponent<tk2dUILabel>();
        list.itemContainer = Child("items", root.transform);
        var grid = list.itemContainer.AddComponent<UIGrid>();
        // Cells are 100 by 100 with five to a row, so index 7 sits in row 1, column 2: x = 2 × 100
        // = 200, y = −1 × 100 = −100.
        grid.cellWidth = grid.cellHeight = 100; grid.maxPerLine = 5;
        GameObject template = Child("template", root.transform);
        template.AddComponent<BaseItem>();
        list.templateObjs = new[] { template };
        PlayerLoop.RunFrames(1);

        var data = new object[25];
        for (int i = 0; i < data.Length; i++) data[i] = "hero" + i;
        list.SetData(data);
        Assert.Equal("1/3", label.text);

        Assert.True(list.rightObj.GetComponent<tk2dUIItem>().SimulateClick());
        Assert.Equal("2/3", label.text);
        var item7 = ((GameObject)list.getBaseItem(7)).GetComponent<BaseItem>();
        // Index 7 on page 2 holding hero17 means ten items a page, which also matches 25 items
        // giving "1/3".
        Assert.Equal("hero17", item7.mData);
        Assert.Equal(new Vector3(200, -100, 0), item7.transform.localPosition);
        Object.Destroy(root);
    }
}
