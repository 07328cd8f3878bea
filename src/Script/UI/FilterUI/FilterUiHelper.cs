/*
 * Static source of filter group data. Each title method returns a sprite name for the group
 * heading. Each items method returns localized labels looked up by fixed description ids, in the
 * order the checkboxes are created.
 */
using UnityEngine;

public class FilterUiHelper
{
	public static string GetStarTitle()
	{
		return "word_star";
	}

	/// <summary>
	/// The array length sets how many checkboxes FilterGroupUi creates, and the index order is
	/// their left-to-right order.
	/// </summary>
	public static string[] GetStarItems()
	{
		string[] items = new string[3];
		items[0] = Utility.getDescFromDef(200091);
		items[1] = Utility.getDescFromDef(200092);
		items[2] = Utility.getDescFromDef(200093);
		return items;
	}
	
	public static string[] GetStarItemsSkillbook()
	{
		string[] items = new string[2];
		items[0] = Utility.getDescFromDef(200051);
		items[1] = Utility.getDescFromDef(200052);
		return items;
	}

	public static string GetProfTitle()
	{
		return "word_prof";
	}

	/// <summary>
	/// Five labels here, so the profession group gets five checkboxes.
	/// </summary>
	public static string[] GetProfItems()
	{
		string[] items = new string[5];
		items[0] = Utility.getDescFromDef(200041);
		items[1] = Utility.getDescFromDef(200042);
		items[2] = Utility.getDescFromDef(200043);
		items[3] = Utility.getDescFromDef(200044);
		items[4] = Utility.getDescFromDef(200045);
		return items;
	}
	
	public static string GetEvaluationTitle()
	{
		return "word_evalution";
	}
	
	public static string[] GetEvaluationItems()
	{
		string[] items = new string[4];
		items[0] = Utility.getDescFromDef(200143);
		items[1] = Utility.getDescFromDef(200144);
		items[2] = Utility.getDescFromDef(200145);
		items[3] = Utility.getDescFromDef(200146);
		return items;
	}
}
