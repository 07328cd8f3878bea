using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A hero's gear on its detail: the bag's rune goes into 剑士's first rune slot (hero.mountrune) and is strengthened with rune
// essence (rune.strength).
public class GearTests
{
	const string Hero = "/UiTransmit(Clone)/parentObject/HeroUi(Clone)";
	const string Detail = Hero + "/cardDetailObj";
	const string Rune = Detail + "/cardRuneSlotUI";

	// role 1's hero list, then a hero's detail
	internal static void OpenHero(Play play, string name)
	{
		HeroTests.OpenList(play);
		HeroTests.Cell(name).GetComponent<tk2dUIItem>().SimulateClick();
		PlayerLoop.RunFrames(5, 0.05f);
	}

	[Fact]
	public void RuneIsMountedAndStrengthened()
	{
		using (Play play = new Play())
		{
			OpenHero(play, "剑士");
			Play.Tap(Detail + "/mainUi/toggleGroup/runeTab");
			string slot = Detail + "/mainUi/slotRuneUi/slotItemContainer/slot0";
			Assert.NotNull(GameObject.Find(slot + "/canEquipObj"));
			Assert.NotNull(GameObject.Find(Detail + "/mainUi/slotRuneUi/slotItemContainer/slot2/notOpenObj"));
			// slot2 opens at level 10 and 剑士 is Lv5, so the tap only alerts.
			Play.Tap(Detail + "/mainUi/slotRuneUi/slotItemContainer/slot2");
			Assert.Equal("英雄等级不足, 10级开放", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Play.Tap(slot);
			Assert.Equal("力量符文", Play.Label(Rune + "/bagRuneListObj/gridViewItemContainer/gridView/content/cellTempObj(Clone)/runeNameLabel"));
			Play.Tap(Rune + "/mountedRuneObj/mountBtn");
			Assert.True(Play.Until(() => GameObject.Find(slot + "/equipedObj") != null));
			Assert.Equal("符文装配成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// Mounting closes the rune panel.
			Assert.Null(GameObject.Find(Rune));
			// the mounted rune: strengthen it with one rune essence (100 exp: level 1)
			Play.Tap(slot);
			// Level 0 of a maximum of 5.
			Assert.Equal("等级: 0/5", Play.Label(Rune + "/baseItemInfoUI/numObj"));
			Play.Tap(Rune + "/chooseRuneStateObj/strengthBtn");
			Play.Tap(Rune + "/runeStrengthUI/itemContainer/gridView/content/cellTempObj(Clone)");
			// One essence costs 5000 money.
			Assert.EndsWith("5000", Play.Label(Rune + "/runeStrengthUI/priceLabel"));
			Play.Tap(Rune + "/runeStrengthUI/strengthBtn");
			Assert.True(Play.Until(() => Play.Label(Rune + "/baseItemInfoUI/numObj") == "等级: 1/5"));
			Assert.Equal("符文强化成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			// 7000 is the 12000 shown at login less the 5000.
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 7000));
		}
	}

	// The hero check after a team is set (storage.get_hero): 剑士's star from hero.starup agrees, so nothing is reported (hero.fraud)
	[Fact]
	public void HeroCheckAgreesAfterAStarUp()
	{
		using (Play play = new Play())
		{
			OpenHero(play, "剑士");
			Play.Tap(Detail + "/mainUi/starUpBtn");
			// Waits for the star-up reply before the screens are closed.
			Assert.True(Play.Until(() => ((BagCardItem)BagManager.msInst.CardLibrary.GetItemById(1000001)).Star == 2));
			Play.Tap(Detail + "/starUpUi/closeBtn");
			Play.Tap(Detail + "/btnClose");
			Play.Tap(Hero + "/closeItem");
			Play.Tap("/Main/menuUi/objFeature/btnTeam");
			Play.Tap("/UiTransmit(Clone)/parentObject/Team(Clone)/bagTeam/teamHero/setBtn");
			// Two PVE heroes and no request still in flight: the hero check after setting the team
			// has been answered.
			Assert.True(Play.Until(() => TeamManager.msInst.TeamCardLibrary.GetTeamCardItem(TeamType.Pve).Count == 2 && Network.msInst.ReqQueue.RequestingMsgs.Count == 0));
			PlayerLoop.RunFrames(5, 0.05f);
			// Time scale 1 and no alert item: the check neither paused the game nor raised an
			// alert.
			Assert.Equal(1f, Time.timeScale);
			Assert.Null(GameObject.Find("/UiTransmit(Clone)/Alert/alertItem"));
		}
	}

	// The detail's skills (Hero_stage's skills named by Skill_skill) and the jump of its soul crystals (ItemJumpUI, Jump_jump)
	[Fact]
	public void DetailListsSkillsAndJumpsToAMaterial()
	{
		using (Play play = new Play())
		{
			OpenHero(play, "剑士");
			Play.Tap(Detail + "/skillBtn");
			// Color tags such as [D83D1E] are stripped so that only the names are compared.
			List<string> names = new List<HeroSkillInfoUI>(GameObject.Find(Detail + "/skillUi/gridViewItemContainer/gridView/content").GetComponentsInChildren<HeroSkillInfoUI>()).ConvertAll(c => System.Text.RegularExpressions.Regex.Replace(c.nameLabel.text, @"\[[0-9A-F]{6}\]", ""));
			// the stage's active skill (none: askill 0), its skill 10001, then its two evolutions; the empty passive slots (stage 0) left out
			Assert.Equal(new[] { "", "斩击", "剑士+1", "剑士+2" }, names);
			Play.Tap(Detail + "/skillRtnBtn");
			Play.Tap(Detail + "/mainUi/expAddBtn");
			const string Jump = "/UiTransmit(Clone)/parentObject/ItemJumpUI(Clone)";
			Assert.Equal("(100/50)", Play.Label(Jump + "/itemNumber"));
			Assert.Equal("灵魂结晶", Play.Label(Jump + "/itemName"));
			Assert.Equal("通关副本和完成任务获得", Play.Label(Jump + "/itemDesc"));
			Play.Tap(Jump + "/closeBtn");
			Assert.Null(GameObject.Find(Jump));
			// the property panel: attributes by name (Msg_desc), the hero's introduction
			Play.Tap(Detail + "/propertyBtn");
			Assert.Contains("物防:", Play.Label(Detail + "/AttriUi/attriObj"));
			Assert.Equal("手持长剑冲锋在前, 生命与物攻兼备", Play.Label(Detail + "/AttriUi/introObj"));
		}
	}

	// Enchant: 剑士's sword put on, then a material spent on it (hero.ehat, 10 mana of 100)
	[Fact]
	public void EquippedSwordIsEnchanted()
	{
		using (Play play = new Play())
		{
			OpenHero(play, "剑士");
			string item = Detail + "/cardEquipItemUi";
			Play.Tap(Detail + "/mainUi/slotEquipUi/slotItemContainer/slot0/backObj");
			Assert.Equal("生命 +20 物攻 +3", Play.Label(item + "/usedescObj"));
			Play.Tap(item + "/equipBtn");
			Assert.True(Play.Until(() => GameObject.Find(Detail + "/mainUi/slotEquipUi/slotItemContainer/slot0/equipedObj") != null));
			// its 生命 and 物攻 count in the hero's attributes (170 and 50 without it)
			Play.Tap(Detail + "/propertyBtn");
			// 190 = 170 + 20 生命 and 53 = 50 + 3 物攻: the sword's bonuses are counted.
			Assert.StartsWith("[D83D1E]生命:[-] 190\n[D83D1E]物攻:[-] 53\n", Play.Label(Detail + "/AttriUi/attriObj"));
			Play.Tap(Detail + "/propertyRtnBtn");
			Play.Tap(Detail + "/mainUi/slotEquipUi/slotItemContainer/slot0/backObj");
			Play.Tap(item + "/manaBtn");
			Assert.Equal("0/100", Play.Label(item + "/manaUi/expLabel"));
			// the first material (the other 铁剑 or 皮甲: either may come first)
			uint spent = uint.Parse(Play.At<tk2dSprite>(item + "/manaUi/itemContainer/gridView/content/cellTempObj(Clone)/iconSprite").CurrentSprite.name.Substring(6));
			Play.Tap(item + "/manaUi/itemContainer/gridView/content/cellTempObj(Clone)");
			// One material costs 500 money.
			Assert.EndsWith("500", Play.Label(item + "/manaUi/priceLabel"));
			Play.Tap(item + "/manaUi/equipManaBtn");
			// 11500 = 12000 - 500.
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 11500));
			PlayerLoop.RunFrames(5, 0.05f);
			Assert.Equal("装备附魔成功", Play.Label("/UiTransmit(Clone)/Alert/alertMsgItem/txtMesh"));
			Assert.Equal("10/100", Play.Label(item + "/manaUi/expLabel"));
			// the material spent leaves the bag, the other stays
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(spent).num == 0));
			// The material not chosen still has its 1.
			Assert.Equal(1, BagManager.msInst.GetItemById(spent == 2000001 ? 2000002u : 2000001u).num);
		}
	}

	// Compose a slot's missing equipment: 项链 (Equip_fuse: 铁剑 + 战靴) in one go while 战靴 is still fragments (storage.fuse3),
	// or 战靴 first from its fragments (storage.fuse), then 项链 from both (hero.equipfuse)
	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MissingEquipmentIsComposed(bool bootsFirst)
	{
		using (Play play = new Play())
		{
			OpenHero(play, "剑士");
			string item = Detail + "/cardEquipItemUi", content = item + "/composeUi/contentUi";
			string slots = Detail + "/mainUi/slotEquipUi/slotItemContainer/";
			if (bootsFirst)
			{
				Play.Tap(slots + "slot4/backObj");
				Play.Tap(item + "/composeBtn");
				// 战靴 from its fragments costs 100.
				Assert.Equal("100", Play.Label(content + "/moneyObj"));
				Play.Tap(content + "/composeBtn");
				Assert.True(Play.Until(() => BagManager.msInst.GetItemById(2000005) != null && BagManager.msInst.GetItemById(2000005).num == 1));
				Assert.True(Play.Until(() => GameObject.Find(item + "/composeUi") == null));
			}
			else
			{
				// the panel opened and closed again composes nothing
				Play.Tap(slots + "slot4/backObj");
				Play.Tap(item + "/composeBtn");
				Play.Tap(item + "/composeUi/closeBtn");
				Assert.Null(GameObject.Find(item + "/composeUi"));
			}
			Play.Tap(slots + "slot5/backObj");
			Assert.Equal("项链", Play.Label(item + "/nameObj"));
			Play.Tap(item + "/composeBtn");
			Assert.Equal("500", Play.Label(content + "/moneyObj"));
			// With 战靴 already made the plain compose is used; without it, only one-key compose
			// builds 项链 together with 战靴 from its fragments.
			Play.Tap(content + (bootsFirst ? "/composeBtn" : "/composeOneKeyBtn"));
			Assert.True(Play.Until(() => BagManager.msInst.GetItemById(2000006) != null && BagManager.msInst.GetItemById(2000006).num == 1));
			// 11400 = 12000 - 100 - 500 with boots first; the one-key path ends at the same money,
			// so it charges both, 600.
			Assert.True(Play.Until(() => BagManager.msInst.GetMoneyNum() == 11400));
			Assert.True(Play.Until(() => GameObject.Find(item + "/composeUi") == null));
			// The composed equipment can be put on at once.
			Assert.NotNull(GameObject.Find(item + "/equipBtn"));
		}
	}
}
