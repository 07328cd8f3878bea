
/*
 * Holds the mail message types plus the ProtocolApi table of command strings. mail.get sends an
 * empty payload and receives a list of mail items. Each item has a time, title, content, drop
 * items, readed and canRecv ints, a type and an extra record. mail.new delivers one such item on
 * its own. Each command string in ProtocolApi equals the string a message class hands to cmd_req
 * or cmd_res; for example, CMD_MISSION_LIST and MissionNP.List both use mission.list.
 */
namespace MailNP.SystemGet {
	public class DropItem {
		public int id;
		public int num;
	}

	/// <summary>
	/// Flat record of extra values on a mail: a user id and name, battle outcome numbers, and
	/// winner and loser name arrays with their money amounts, all side by side.
	/// </summary>
	public class ResponseOtherItemData {
		public ulong u_id;
		public string name;
		public int card;
		public int level;
		public int iswin;
		public int success;
		public int rank;
		public int money;
		public int times;
		public int item;
		public int battle_id;
		public string sociatyName;
		public int score;
		public string[] winnames;
		public int awardmoney;
		public string[] losenames;
		public int losemoney;
	}

	/// <summary>
	/// time is a uint, the same type as MissionFinishedItem.time. readed and canRecv are ints, not
	/// bools.
	/// </summary>
	public class ResponseItemData {
		public int id;
		public uint time;
		public string title;
		public string content;
		public DropItem[] items;
		public int readed;
		public int canRecv;
		public int type;
		public ResponseOtherItemData other;
	}

	public class ResponseData {
		public ResponseItemData[] list;
	}

	public class Response : cmd_res {
		public ResponseData data;

		public Response() : base("mail.get") {}
	}

	public class RequestData {

	}

	public class Request : cmd_req {
		public RequestData data;

		/// <summary>
		/// Unlike Ore.Get and other requests, this one builds an empty payload object, so data is
		/// not null.
		/// </summary>
		public Request() : base("mail.get") {
			data = new RequestData();
		}
	};

	/// <summary>
	/// ResponseNew uses mail.new and carries one ResponseItemData rather than the list wrapper, so
	/// its data is a single mail.
	/// </summary>
	public class ResponseNew : cmd_res {
		public ResponseItemData data;

		public ResponseNew() : base("mail.new") {}
	}
}

/// <summary>
/// Command names held as const strings. Because they are const, C# copies the values into each
/// assembly that uses them at compile time, so changing a value means rebuilding those callers.
/// Each value equals the string the matching message class passes to its base constructor; for
/// example, CMD_ORE_GET and Ore.Get both use ore.get.
/// </summary>
public class ProtocolApi {
	/// <summary>
	/// The per-channel login commands share the login.login_to_ prefix and match the LoginNP
	/// request and response classes, such as CMD_LOGIN_KY and LoginNP.Login_KY.
	/// </summary>
	public const string CMD_LOGIN_NEW = "login.newuser";
	public const string CMD_LOGIN_BIND = "login.bind";
	public const string CMD_LOGIN_VERIRY = "login.verify";
	public const string CMD_LOGIN_QUERY = "login.query";
	public const string CMD_LOGIN_91 = "login.login_to_bd";
	public const string CMD_LOGIN_TBT = "login.login_to_tbt";
	public const string CMD_LOGIN_AS = "login.login_to_i4";
	public const string CMD_LOGIN_iTools = "login.login_to_itools";
	public const string CMD_LOGIN_KY = "login.login_to_ky";
	public const string CMD_LOGIN_XY = "login.login_to_xy";
	public const string CMD_LOGIN_PP = "login.login_to_pp";
	public const string CMD_LOGIN_HW = "login.login_to_hw";
	public const string CMD_LOGIN_WDJ = "login.login_to_wdj";
	public const string CMD_LOGIN_UC = "login.login_to_uc";
	
	/// <summary>
	/// Server list and server selection use the dir module, not login.
	/// </summary>
	public const string CMD_LOGIN_LIST = "dir.list";
	public const string CMD_LOGIN_ENTER = "dir.onselect";
	
	/// <summary>
	/// Constant names and command strings do not always line up: CMD_ROLE_Login7Day maps to
	/// role.getdailyaward and CMD_ROLE_Modify_Icon maps to role.setpic. Search by the string when
	/// tracing a command.
	/// </summary>
	public const string CMD_ROLE_INFO = "role.info";
	public const string CMD_ROLE_NEW = "role.new";
	public const string CMD_ROLE_LEVELUP = "role.levelup";
	public const string CMD_ROLE_SETNAME = "role.setname";
	public const string CMD_ROLE_HEART = "role.heartbeat";
	public const string CMD_ROLE_GUIDE = "role.updateguide";
	public const string CMD_ROLE_Modify_Icon = "role.setpic";
	public const string CMD_ROLE_VIP_DAILY = "role.getvipbonus";
    public const string CMD_ROLE_Login7Day = "role.getdailyaward";

	public const string CMD_EXCHANGEGIFT = "storage.code_exchange";
	
	public const string CMD_HERO_EHAT		= "hero.ehat";
	public const string CMD_ROLE_FUSE		=	"hero.fuse";
	//符文
	public const string CMD_RUNES_AUGURY = "rune.augury";
	public const string CMD_AUGURY_STAGE = "rune.getstage";
	public const string CMD_RUNE_STRENGTH = "rune.strength";
	public const string CMD_HERO_MOUNTRUNE = "hero.mountrune";
	/// <summary>
	/// These, together with CMD_ORE_GETPERY through CMD_ORE_FIN_BATTLE, equal the strings used by
	/// the Ore message classes. ore.startBattle and ore.finBattle keep their capital B.
	/// </summary>
	public const string CMD_ORE_GET = "ore.get";
	public const string CMD_ORE_STARTPROODUCE = "ore.startproduce";
	public const string CMD_ORE_GATHER = "ore.gather";
	
	public const string CMD_TEAM_SET_ORE = "team.set_ore";
	
	public const string CMD_ORE_GETPERY 	= "ore.getpery";
	public const string CMD_ORE_REFRESHPERY	= "ore.refreshpery";
	public const string CMD_ORE_START_BATTLE	= "ore.startBattle";
	public const string CMD_ORE_FIN_BATTLE 	= "ore.finBattle";
	
	//岛屿争霸
	public const string CMD_ISLET_LOG = "islet.log";
	public const string CMD_ISLET_GETSHOP = "islet.getshop";
	public const string CMD_ISLET_EXCHANGE = "islet.exchange";
	public const string CMD_ISLET_RESET = "islet.reset";
	public const string CMD_ISLET_GETBUFFSHOP = "islet.getbuffshop";
	public const string CMD_ISLET_BUYBUFF = "islet.buybuff";
	public const string CMD_ISLET_STARTBATTLE = "islet.startbattle";
	public const string CMD_ISLET_OPENBOX = "islet.openbox";
	public const string CMD_ISLET_FINBATTLE = "islet.finbattle";
	//无尽深渊
	public const string CMD_DWARF_GET = "dwarf.get";
	public const string CMD_DWARF_START = "dwarf.start";
	public const string CMD_DWARF_GETFLOORBOX = "dwarf.getfloorbox";
	public const string CMD_DWARF_OPEN = "dwarf.open";
	public const string CMD_DWARF_STARBATTLE = "dwarf.startbattle";
	public const string CMD_DWARF_FINBATTLE = "dwarf.finbattle";
	public const string CMD_DWARF_GETSHOP = "dwarf.getshop";
	public const string CMD_DWARF_EXCHANGE = "dwarf.exchange";
	public const string CMD_DWARF_JUMP = "dwarf.jump";
	public const string CMD_DWARF_RESET = "dwarf.reset";
	
	public const string CMD_ANNOUNCE = "announce";
	
	public const string CMD_HERO_FRAUD			= "hero.fraud";
	/// <summary>
	/// storage.fuse, storage.fuse2 and storage.fuse3 are three distinct strings. storage.fuse2 is
	/// also named by both CMD_DOBK_COMPOSE and CMD_Fragment_Fuse.
	/// </summary>
	public const string CMD_STORAGE_FUSE		= "storage.fuse";
	public const string CMD_STORAGE_FUSE_OneKey = "storage.fuse3";
	public const string CMD_EQUIP_FUSE			= "hero.equipfuse";
	public const string CMD_BOX_SEL			= "storage.reward";
	/// <summary>
	/// The value netreset has no module prefix, and neither do itemchange, announce or monthticket.
	/// </summary>
	public const string CMD_ROLE_OTHER_LOGIN = "netreset";

	public const string CMD_STORAGE_GET = "storage.get";
	public const string CMD_STORAGE_GET_HERO = "storage.get_hero";
	public const string CMD_STORAGE_BUY = "storage.buy";
	public const string CMD_STORAGE_SELL = "storage.sell";
	public const string CMD_STORAGE_GETGIFT = "storage.getgift";
	/// <summary>
	/// storage.giftlog is named twice, here and as CMD_ACTIVITY_Level_Gift_Get, so both constants
	/// select the same command.
	/// </summary>
	public const string CMD_STORAGE_GIFTLOG = "storage.giftlog";
	public const string CMD_STORAGE_USE = "storage.use";
	
	public const string CMD_STORAGE_EXCHANGE_LIST = "storage.exchange_item";		// 兑换列表
	public const string CMD_STORAGE_EXCHANGE = "storage.exchange";					// 兑换
	
	public const string CMD_CAPSULE_OPEN = "storage.opencapsule";

	
	public const string CMD_HERO_STRENGTH = "hero.lvup";
	public const string CMD_HERO_EVOLUTION = "hero.stageup";
	public const string CMD_HERO_SKILLUP = "hero.skillup";
	public const string CMD_HERO_STARUP = "hero.starup";
	public const string CMD_HERO_EQUIP = "hero.mountequip";
	
	public const string   CMD_ITEM_CHANGE = "itemchange";
	
	public const string CMD_TEAM_GET = "team.get";
	public const string CMD_TEAM_SET = "team.set";
	public const string CMD_TEAM_DEF = "team.def";

	/// <summary>
	/// pve.enterIns and pve.finIns match PVE.Start and PVE.Finish.
	/// </summary>
	public const string CMD_PVE_START = "pve.enterIns";
	public const string CMD_PVE_FINISH = "pve.finIns";
	public const string CMD_PVE_GETHISTORY = "pve.getHistory";

	/// <summary>
	/// These three use an upper-case PVE prefix, matching PVE.Discovery, PVE.UseExploreToken and
	/// PVE.RecvReward, as does CMD_USE_BATTLETOKEN with PVE.UseBattleToken. C# string comparison is
	/// case-sensitive, so pve.search would be a different string.
	/// </summary>
	public const string CMD_PVE_Discovery = "PVE.search";
	public const string CMD_PVE_USEEXPLORETOKEN = "PVE.addsearchtimes";
	public const string CMD_PVE_RECVREWARD = "PVE.getaward";

	public const string CMD_USE_BATTLETOKEN = "PVE.addtimes";

	public const string CMD_OPEN_CHAPTER_BOX = "pve.openChapBox";			//开章节箱子
	public const string CMD_OPEN_INSTANCE_BOX = "pve.openInsBox";			//开副本箱子
	public const string CMD_Instance_Refresh = "pve.refreshIns";			//副本刷新
	public const string CMD_Instance_QuickFinish = "pve.quickFin";			//副本扫荡

	public const string CMD_PVE_GETSPECIALINSHIS = "pve.getSpecialInsHis";	// 获取特殊副本信息
	public const string CMD_PVE_STARTSPECIALINS = "pve.startSpecialIns";	// 特殊副本开始
	public const string CMD_PVE_FINSPECIALINS = "pve.finSpecialIns";		// 特殊副本结束

	/// <summary>
	/// Arena-style commands are split between the pvp and arena modules: CMD_PVP_CREDITS and
	/// CMD_PVPCREDITS_RESULT use arena.attack and arena.finish_attack.
	/// </summary>
	public const string CMD_PVP_DARERANK = "pvp.darerank";
	public const string CMD_PVP_DOBK = "pvp.startplunder";
	public const string CMD_PVP_CREDITS = "arena.attack";	// 积分战开始战斗
	
	public const string CMD_EQUIP_STRENGTHEN = "equip.strength";
	public const string CMD_EQUIP_EVOLUTION = "equip.evolution";
	public const string CMD_EQUIP_LOCK = "equip.lock";

	public const string CMD_TREASURE_GET	= "market.list";
	public const string CMD_TREASURE_EXCHANGE	= "market.exchange";
	public const string CMD_TREASURE_REFRESH	= "market.refresh";
	
	public const string CMD_ARENA_GET	= "pvp.getrival";
	public const string CMD_ARENALOG_GET	= "pvp.gethistory";
	public const string CMD_ARENASHOP_LIST	= "storage.getpvpshop";
	public const string CMD_ARENASHOP_BUY	= "storage.pvpexchange";
	
	public const string CMD_ARENA_RANK_GET	= "pvp.top10";
	public const string CMD_ARENA_LUCK_GET	= "pvp.lucky";
	
	public const string CMD_DOBK_GET = "pvp.getprotected";
	public const string CMD_DOBK_COMPOSE = "storage.fuse2";
	public const string CMD_DOBK_LOCK = "pvp.protect";
	public const string CMD_DOBK_GRAB_GET = "pvp.findprey";
	

	/// <summary>
	/// The friend list, presents and invites use the friends module, but sending a message uses
	/// mail.send.
	/// </summary>
	public const string CMD_FRIEND_GET	= "friends.get";
	public const string CMD_FRIEND_MAILSEND	= "mail.send";
	public const string CMD_FRIEND_STAMINASEND	= "friends.sendpresent";
	public const string CMD_FRIEND_STAMINARECV	= "friends.pickpresent";
	public const string CMD_FRIEND_ADD	= "friends.invite";
	public const string CMD_FRIEND_SEARCH	= "friends.find";
	public const string CMD_FRIEND_DEL	= "friends.del";
	public const string CMD_FRIEND_NEW	= "friends.newinvite";

	/// <summary>
	/// The mail constants match the MailNP classes. Confirming and refusing sit in the friends
	/// module, and only deleting uses mail.
	/// </summary>
	public const string CMD_MAIL_SYSTEMGET = "mail.get";
	public const string CMD_MAIL_NEW = "mail.new";
	public const string CMD_MAIL_SYSTEMRECV = "mail.read";
	public const string CMD_MAIL_FRIENDACCEPT = "friends.confirm";
	public const string CMD_MAIL_FRIENDREFUSE = "friends.refuse";
	public const string CMD_MAIL_FRIENDDel = "mail.delete";

	public const string CMD_PVPRESULT = "pvp.finish"; 
	public const string CMD_PVPDOBK_RESULT = "pvp.finishplunder"; 
	public const string CMD_PVPCREDITS_RESULT = "arena.finish_attack"; 

	public const string CMD_CHAT_POST = "chat.post";
	public const string CMD_CHAT_GET = "chat.get";
	public const string CMD_CHAT_NEWMSG = "chat.newmsg";
	public const string CMD_CREDITS_GET = "arena.info";
    public const string CMD_CREDITS_Log = "arena.newbattle";

	public const string CMD_ACTIVITY_GET = "activity.get";
	public const string CMD_ACTIVITY_PAYRECV = "activity.payrecv";
	/// <summary>
	/// Activity rewards reach into other modules: storage.usemt, role.signin, role.eatchicken and
	/// storage.getlevelgift.
	/// </summary>
	public const string CMD_ACTIVITY_MONTHCARDRECV = "storage.usemt";
	public const string CMD_ACTIVITY_DAYCHECKINRECV = "role.signin";
	public const string CMD_ACTIVITY_POWERRECV = "role.eatchicken";
	public const string CMD_ACTIVITY_MONTHCARDNEW = "monthticket";
	public const string CMD_ACTIVITY_VIP_GIFT = "role.getviplevelbonus";
	public const string CMD_ACTIVITY_Level_Gift="storage.getlevelgift";
	public const string CMD_ACTIVITY_Level_Gift_Get="storage.giftlog";
	
	/// <summary>
	/// The thief commands sit under pve, except the update, which uses the thief module.
	/// </summary>
	public const string CMD_THIEF_GET = "pve.getThief";
	public const string CMD_THIEF_Attack = "pve.attackThief";
	public const string CMD_THIEF_Result = "pve.finThief";
	public const string CMD_THIEF_Update = "thief.update";  //推送

	/// <summary>
	/// These match the MissionNP.List, Complete and Browse classes.
	/// </summary>
	public const string CMD_MISSION_LIST = "mission.list";
	public const string CMD_MISSION_COMPLETE = "mission.complete";
	public const string CMD_MISSION_BROWSE = "mission.browse";

	public const string CMD_Fragment_Fuse = "storage.fuse2";

	/// <summary>
	/// Each charge constant shares its suffix with a login constant, such as CMD_Charge_KY and
	/// CMD_LOGIN_KY. The string forms differ: some use an underscore (charge.open_hw) and some do
	/// not (charge.openky).
	/// </summary>
	public const string CMD_Charge_91 = "charge.open_baidu";
	public const string CMD_Charge_AS = "charge.openi4";
	public const string CMD_Charge_iTools = "charge.openitools";
	public const string CMD_Charge_KY = "charge.openky";
	public const string CMD_Charge_XY = "charge.openxy";
	public const string CMD_Charge_PP = "charge.openpp";
	public const string CMD_Charge_HW = "charge.open_hw";
	public const string CMD_Charge_WDJ = "charge.open_wdj";
	public const string CMD_Charge_UC = "charge.open_uc";
	/// <summary>
	/// charge.finish91 and charge.finish are different strings.
	/// </summary>
	public const string CMD_Charge_Result = "charge.finish91";
	public const string CMD_Charge_Result_New = "charge.finish";
	public const string CMD_Charge_Test = "charge.testpay";
}
