public enum MapType
{
	MT_PassRoom, //通关界面选关的伪地图
	MT_Pvp, //天梯pvp战场
	MT_DongXue,
	MT_Night,
	MT_Night2,
	MT_Xuedi,
	MT_Senlin,
	An_CommonEnd,

	MT_SuSha1,
	MT_SuSha2,
	MT_SuSha3,
	MT_SuSha4,
	MT_SuShaEnd, //!注释 Add whatever below here
	
	MT_JinGong10, //钻石金宫
	MT_JinGong11,
	MT_JinGong12,
	MT_JinGong13,
	MT_JG10End,
	
	MT_JinGong20, //魔碌豆
	MT_JinGong21,
	MT_JinGong22,
	MT_JinGong23,
	MT_JG20End,

	MT_Shilian, //试炼

	An_Unknown,
};
