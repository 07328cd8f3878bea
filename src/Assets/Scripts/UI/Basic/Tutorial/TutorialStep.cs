public enum TutorialCondition
{
	Level = 1,                //等级够了
	EquipedAll = 2,           //全部装备了
	EquipGreen = 3,           //装备品质green
	EnoughFragment = 4,       //碎片足够
	StarUpCondition = 5,      //可升星
	CanEquip = 6,             //可装备
	CanLevelUpAndLevelEnough = 7,  //可升级（且人物等级足够高）
	BattleFail = 8,           //战斗失败
	DobkNoItem = 9,           //斗宝没拿道具
	LevelAndLastLevelUi = 10,    //当前级数并且上一等级的ui为当前需要提升级数的ui
	MiniLevel = 11,           //检查前几步引导级数，并且不进入新手引导
	LevelAndUi = 12,          //当前级数并且目前正在的ui(设置页面）
	LevelAndVip2 = 13,         //vip等级为2级以上，并且级数为16
	HeroEmbattle = 14,         //因神殿而重置队列导致英雄队列錯誤 恢復
	HeroMpFull = 15,           //法力值满否
	Exchange = 16,             //战士兑换vip等级2级radar3星以下兵为兑换

	ChapterPassAndAllEvo0 = 17, //刚通某章，并且十五个战士都是未进化状态
	ChapterPass = 18,           //刚通某章
	LevelAndChapterPass = 19,   //刚通某章并等級大于條件等級
	InstanceOpen = 20,          //常规副本已经开启
	DailyTask = 21  //日常任务
}


public enum TutorialDisapperCondition
{
	None,             //没有消失条件,什么时候取消了就是什么时候消失
	Level,            //级数消失
	LevelGiftRecved,  //领取级数达成领取礼包后消失
	ChapterPass,      //需要通关指定关卡后自动消失且不减篝火值
	LevelGift,        //主城级数达成领取完指定礼包消失
}


public enum TutorialDirection
{
	Up = 1,
	Down,
	Left,
	Right,
}


public enum TutorialPrompt
{
	msg = 1,
	MsgAndFinger,
	input,
	Finger,
	inputNoWord,
	FingerNoBg,
	Dialog,
	NoShow,
}
