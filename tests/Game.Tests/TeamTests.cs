using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The team from the main screen: team.get's team in the slots; an empty team can't be set; a set team (team.set) shows again.
public class TeamTests
{
	const string Team = "/UiTransmit(Clone)/parentObject/Team(Clone)/bagTeam";

	// the team slots that hold a hero, and their head sprites
	static List<TeamHeroInfoUI> Filled()
	{
		// GetComponentsInChildren leaves out inactive slots by default. useHeroObj then keeps only
		// the filled ones.
		return new List<TeamHeroInfoUI>(GameObject.Find(Team + "/teamHero/itemContainer/gridView/content").GetComponentsInChildren<TeamHeroInfoUI>()).FindAll(c => c.useHeroObj.activeSelf);
	}

	/// <summary>
	/// Sprite names are "head_" plus the hero id.
	/// </summary>
	static List<string> Slots() { return Filled().ConvertAll(c => c.heroIcon.CurrentSprite.name); }

	// the list's cells, and their heroes
	static List<BagTeamInfoUI> ListCells() { return new List<BagTeamInfoUI>(GameObject.Find(Team + "/gridViewItemContainer/gridView/content").GetComponentsInChildren<BagTeamInfoUI>()); }

	static List<string> List() { return ListCells().ConvertAll(c => c.heroIcon.CurrentSprite.name); }

	[Fact]
	public void EmptyTeamIsRefusedAndASetTeamShowsAgain()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/menuUi/objFeature/btnTeam");
			Assert.True(Play.Until(() => GameObject.Find(Team) != null));
			Assert.Equal(new[] { "head_1000001", "head_1000002" }, Slots());
			Assert.Equal("273", Play.Label(Team + "/teamHero/powerLabel"));
			// tapping a slot takes its hero out; with none left the set button refuses (100115)
			Filled()[0].GetComponent<tk2dUIItem>().SimulateClick();
			// Index 0 again: taking out the first hero moves the second into its place.
			Filled()[0].GetComponent<tk2dUIItem>().SimulateClick();
			Assert.Empty(Slots());
			Play.Tap(Team + "/teamHero/setBtn");
			Assert.Equal("队伍中至少需要一名英雄", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// 法师 of the list joins alone and is set; the screen opened again shows that team
			ListCells().Find(c => c.heroIcon.CurrentSprite.name == "head_1000002").GetComponent<tk2dUIItem>().SimulateClick();
			Assert.Equal(new[] { "head_1000002" }, Slots());
			Play.Tap(Team + "/teamHero/setBtn");
			// Waits for team.set's answer: one hero in the Pve team.
			Assert.True(Play.Until(() => TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Pve).Count == 1));
			Play.Tap(Team + "/toggleButtonGroup/backBtn");
			Play.Tap("/UiTransmit(Clone)/parentObject/Team(Clone)/closeBtn");
			Assert.Equal(enumGameState.GS_Main, State.msInst.GetGameState());
			Play.Tap("/Main/menuUi/objFeature/btnTeam");
			Assert.Equal(new[] { "head_1000002" }, Slots());
			// opened again on 全部: the back row's tab still keeps 法师 alone
			Assert.Equal(3, List().Count);
			Play.Tap(Team + "/toggleButtonGroup/backBtn");
			Assert.Equal(new[] { "head_1000002" }, List());
		}
	}

	// Account 9, level 2: two slots (Role_role), both taken; a third hero of the list is refused (100117)
	[Fact]
	public void FullTeamRefusesAThirdHero()
	{
		using (Play play = new Play())
		{
			play.ToMain("9");
			Play.Tap("/Main/menuUi/objFeature/btnTeam");
			Assert.True(Play.Until(() => GameObject.Find(Team) != null));
			Assert.Equal(new[] { "head_1000001", "head_1000002" }, Slots());
			// the locked slots show their lock, no hp or mp bars
			List<TeamHeroInfoUI> locked = new List<TeamHeroInfoUI>(GameObject.Find(Team + "/teamHero/itemContainer/gridView/content").GetComponentsInChildren<TeamHeroInfoUI>()).FindAll(c => c.unlockObj.activeSelf);
			Assert.NotEmpty(locked);
			Assert.DoesNotContain(locked, c => c.heroInfoObj.activeSelf);
			ListCells().Find(c => c.heroIcon.CurrentSprite.name == "head_1000003").GetComponent<tk2dUIItem>().SimulateClick();
			Assert.Equal("队伍已满", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// Still two after the refusal.
			Assert.Equal(2, Slots().Count);
		}
	}
}
