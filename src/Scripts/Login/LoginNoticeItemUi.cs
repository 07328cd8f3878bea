/*
 * Fills one notice entry with title and content and returns the vertical space it takes, which the
 * caller adds up to stack entries.
 */
using UnityEngine;

public class LoginNoticeItemUi : MonoBehaviour
{
    public tk2dUILabel titleObj;
    public tk2dUILabel contentObj;
    public GameObject lineObj;

    public int SetData(string title, string content, bool isEnd)
    {
        titleObj.text = Utility.changeEnterString(title); 
        contentObj.text = Utility.changeEnterString(content);
        // Height comes from the measured content text; the title is not measured.
        Vector2 size = contentObj.getTextSize(contentObj.text);
        if (isEnd)
        {
            lineObj.SetActive(false);
            // The last entry has no divider: content 40 high gives 95.
            return (int)(size.y + 55);
        } 
        lineObj.SetActive(true);
        Vector3 vt = lineObj.transform.localPosition;
        vt.y = -(size.y + 55); 
        lineObj.transform.localPosition = vt;
        // With the divider placed below the text, the height adds 22 for it: content 40 high puts
        // the line at -95 and returns 117.
        return (int)(-vt.y + 22);
    }
}
