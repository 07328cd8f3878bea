/*
 * Drives the fragment screen's filter panel from the main screen. The test checks the unfiltered
 * names, ticks the first profession box, confirms, and expects the list to shrink. On the
 * equipment tab it checks the panel's groups and that confirming keeps that tab. Closing and
 * reopening must bring the full list back. Names turns the visible cells into one comma-joined
 * string in grid order, so each list check is a single string comparison.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class FilterTests
{
	const string F = "/UiTransmit(Clone)/parentObject/Fragment(Clone)";
	const string Box = "/UiTransmit(Clone)/parentObject/Filter(Clone)/objContainer/Filter_Group(Clone)/checkboxGroup";

	/// <summary>
	/// Only active cells count, because hidden cells stay under content; an empty grid gives ""
	/// rather than null.
	/// </summary>
	static string Names()
	{
		List<string> names = new List<string>();
		// If content is absent, Find returns null and .transform throws, which is why the polling
		// check tests Find(F) != null before calling Names.
		foreach (Transform c in GameObject.Find(F + "/itemContainer/gridView/content").transform)
			if (c.gameObject.activeSelf) names.Add(c.Find("nameObj").GetComponent<tk2dUILabel>().text);
		return string.Join(",", names);
	}

	[Fact]
	public void TheFragmentFilterKeepsOnlyTheCheckedProfession()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnFragment");
			// Cells are cloned after the screen appears, so the names are read only once the first
			// clone exists.
			Assert.True(Play.Until(() => GameObject.Find(F + "/itemContainer/gridView/content/cellTempObj(Clone)") != null));
			Assert.Equal("弓手碎片,剑士碎片", Names());
			Play.Tap(F + "/filterBtn");
			Assert.True(Play.Until(() => GameObject.Find(Box + "/templateCheckbox(Clone)") != null));
			Transform box = GameObject.Find(Box).transform;
			// The profession group holds five checkboxes, and index 0 is the 战士 box ticked below.
			Assert.Equal(5, box.childCount);
			Assert.Equal("战士", box.GetChild(0).Find("lblDesc").GetComponent<tk2dUILabel>().text);
			// SimulateClick's result is asserted, so an untouchable checkbox fails here rather
			// than as a wrong list later.
			Assert.True(box.GetChild(0).GetComponent<tk2dUIItem>().SimulateClick());
			Play.Tap("/UiTransmit(Clone)/parentObject/Filter(Clone)/btnConfirm");
			// 剑士 is a 战士, 弓手 is not
			Assert.True(Play.Until(() => GameObject.Find(F) != null && Names() == "剑士碎片"));
			// 装备分页的筛选: 星级和职业两组, 回来仍在装备分页
			Play.Tap(F + "/btnGroup/equipBtn");
			Play.Tap(F + "/filterBtn");
			Assert.True(Play.Until(() => GameObject.Find(Box + "/templateCheckbox(Clone)") != null));
			// objContainer holds two children here, the star group and the profession group.
			Assert.Equal(2, GameObject.Find("/UiTransmit(Clone)/parentObject/Filter(Clone)/objContainer").transform.childCount);
			Assert.Equal("三星", GameObject.Find(Box).transform.GetChild(0).Find("lblDesc").GetComponent<tk2dUILabel>().text);
			Play.Tap("/UiTransmit(Clone)/parentObject/Filter(Clone)/btnConfirm");
			Assert.True(Play.Until(() => GameObject.Find(F) != null));
			// SelectedIndex 1 is the equipment tab, so confirming did not reset the tabs to index
			// 0.
			Assert.Equal(1, Play.At<tk2dUIToggleButtonGroup>(F + "/btnGroup").SelectedIndex);
			// 关掉再打开: 没有筛选
			Play.Tap(F + "/closeBtn");
			Play.Tap("/Main/menuUi/objFeature/btnFragment");
			// Both names again after reopening show the earlier filter was not kept.
			Assert.True(Play.Until(() => GameObject.Find(F) != null && Names() == "弓手碎片,剑士碎片"));
		}
	}
}
