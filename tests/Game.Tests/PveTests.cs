using UnityEngine;
using Xunit;

public class PveTests
{
	const string Chapter = "/ChapterUi(Clone)";
	const string Cell = "/gridView/content/cellTempObj(Clone)";

	[Fact]
	public void ChapterInstanceTeamBattleToItsResultAndBackToTheChapters()
	{
		using (Play play = new Play())
		{
			play.ToMain();
			Play.Tap("/Main/sclContent/content/btnPve");
			Assert.True(Play.Until(() => GameObject.Find(Chapter) != null));
			Assert.Equal("第一章 迷雾森林", Play.Label(Chapter + "/curChapterItemUi/chapterNameObj"));
			Play.Tap(Chapter + "/curChapterItemUi/instanceContainer" + Cell + "/bgBtn");
			Assert.Equal("林间小道", Play.Label(Chapter + "/instanceDetailUi/nameObj"));
			Assert.Equal("5/5", Play.Label(Chapter + "/instanceDetailUi/battleObj"));
			Play.Tap(Chapter + "/instanceDetailUi/instanceJumpUI/beginObj");
			Play.Tap("/TeamMainUI(Clone)/passCondition/confirmBtn");
			Play.Tap("/TeamMainUI(Clone)/bagTeam/gridViewItemContainer" + Cell);
			Play.Tap("/TeamMainUI(Clone)/bagTeam/teamHero/setBtn");
			Assert.True(Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_PVE));
			// the fight runs on the player loop to its end; pve.finIns answers and the result shows
			Assert.True(Play.Until(() => GameObject.Find("/BattleResultUi(Clone)/mReturnbtn") != null));
			PlayerLoop.RunFrames(60, 0.05f);
			Play.Tap("/BattleResultUi(Clone)/mReturnbtn");
			Play.Until(() => State.msInst.GetGameState() == enumGameState.GS_ISel);
			Assert.Equal(enumGameState.GS_ISel, State.msInst.GetGameState());
		}
	}
}
