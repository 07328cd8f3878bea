/*
 * Holds one player's role state, filled either from a bare level by InitWithLevel or from a server
 * response by InitWithNetRole. Both methods, and UpdateLevel, look up the level's row in
 * ConfigMgr's role table and cache it in mRoleConfig. expCount, TeamMemberCount, LevelCostExp and
 * lastLevelExp then read that cached row. The vip getter works out the level again from the ingot
 * total in the bag on every read.
 */
using System.Collections.Generic;
using RoleNP;

/// <summary>
/// 玩家属性
/// </summary>
public class RoleInfo
{
	public List<int> login_gift_getted = new List<int>();
	public string name;
	public int level;//等级
	public int exp;//玩家当前经验值
	public int expCount;//玩家升级所需要的经验值
	public int vitality;//当前体力
	public uint vitality_update_ts;//体力更新TS
	public int stamina;//当前精力
	public uint stamina_update_ts;//精力更新TS
	public int month_ticket_days = 0;  //月卡剩余时间
	public uint month_ticket_used_time  = 0;  //月卡开始计时时间
	
	public List<int> signdays = new List<int>();
	public int login_day;
	public int vip
	{
		get
		{
			// Returns the level of the first config whose point exceeds the ingot total, minus
			// one, or the config count if no point exceeds it; this expects the values to
			// enumerate in ascending point order. Example: points 0, 100 and 500 for levels 1 to 3
			// with 250 ingots give 2; with 600 ingots the result is 3.
			BagItem ingotItem = BagManager.msInst.GetSpcialItemById( EItemSpecialId.IngotSum );
			Dictionary<int, VipVipConfig> dicFind = ConfigMgr.Instance.VipVip.configs;
			int finalvip = dicFind.Count;
			foreach (VipVipConfig vipconfig in dicFind.Values)
			{
				if (vipconfig.point > ingotItem.num)
				{
					finalvip = vipconfig.level - 1;
					break;
				}
			}
			return finalvip;
		}
		set
		{
			mVip = value;
		}
	}
	private int mVip;
	
	public uint vipbonusgettedtime;
	
	public int first_online;
	public uint current_time;
    public uint vitality_get_time;
	
	public List<Info.ChargeLog> pay_times = new List<Info.ChargeLog>();
	
	public GuideData guide;
	
	public int[] viplevelbonus;
	
	public int pic;
	
	public	int	lastLevel;
	public	int	lastVip;

	private RoleRoleConfig mRoleConfig;
	
	public void InitWithLevel(int level)
	{
		Dictionary<int, RoleRoleConfig> dic = ConfigMgr.Instance.RoleRole.configs;
		// A level missing from the table leaves mRoleConfig null, so reading its exp on the next
		// line throws.
		mRoleConfig = dic.ContainsKey(level) ? dic[level] : null;
		expCount = mRoleConfig.exp;
		name = null;
		this.level = level;
		lastLevel = level;
		exp = 0;
		stamina = 0;
		vitality = 0;
		current_time = 0;
		signdays.Clear();
		first_online = 0;
		vitality_get_time = 0;
		pay_times.Clear();
	}
	
	public void InitWithNetRole(Info.ResponseData data)
	{
		Dictionary<int, RoleRoleConfig> dic = ConfigMgr.Instance.RoleRole.configs;
		mRoleConfig = dic.ContainsKey(data.level) ? dic[data.level] : null;
		expCount = mRoleConfig.exp;
		name = data.name;
		level = data.level;
		lastLevel = data.level;
		exp = data.exp;
		stamina = data.stamina;
		vitality = data.vitality;
		current_time = data.current_time;
		signdays.Clear();
		// The response lists are copied element by element into this object's own lists, while
		// guide and viplevelbonus below are kept as shared references.
		if( data.signdays != null )
		{
			foreach( int day in data.signdays )
			{
				signdays.Add( day );
			}
		}
		first_online = data .first_online;
		vitality_get_time = data.chicken_ts;
		vip = data.vip;
		vitality_update_ts = (uint)data.vitality_update_ts;
		stamina_update_ts = (uint)data.stamina_update_ts;
		vipbonusgettedtime = data.vipbonusgettedtime;
		month_ticket_days = data.month_ticket_days;
		month_ticket_used_time = data.month_ticket_used_time;
		guide = data.guide;
		pay_times.Clear();
		if( data.charge_log != null )
		{
			foreach( Info.ChargeLog charge in data.charge_log )
			{
				pay_times.Add( charge );
			}
		}
		viplevelbonus = data.viplevelbonus;
		pic = data.pic;
		login_day = data.login_day;
		login_gift_getted.Clear();
		if( data.login_gift_getted != null )
		{
			foreach( int gift in data.login_gift_getted )
			{
				login_gift_getted.Add( gift );
			}
		}
	}

	//------------- methods--------------
	public void UpdateMonthData( int month_ticket_days, uint month_ticket_used_time )
	{
		this.month_ticket_days = month_ticket_days;
		this.month_ticket_used_time = month_ticket_used_time;
	}

	public void UpdateLevel(int level,int exp)
	{
		this.level = level;
		this.exp = exp;
		Dictionary<int, RoleRoleConfig> dic = ConfigMgr.Instance.RoleRole.configs;
		// lastLevel is left unchanged here.
		mRoleConfig = dic.ContainsKey(level) ? dic[level] : null;
		expCount = mRoleConfig.exp;
	}

	public float ExpPercent()
	{
		// Float division: exp 30 with expCount 120 gives 0.25, and an expCount of 0 gives infinity
		// or NaN instead of throwing.
		return (float)exp / (float)expCount;
	}

	public int Exp
	{
		set
		{
			this.exp = value;
		}
		get
		{
			return this.exp;
		}
	}

	public int ExpCount
	{
		get
		{
			return this.expCount;
		}
	}
	
	public string	Name
	{
		get
		{
			return (name != null) ? name : string.Empty;
		}
	}
	
	public int TeamMemberCount
	{
		get
		{
			return mRoleConfig.teammembercount;
		}
	}
	
	public int LevelCostExp
	{
		get
		{
			// Unlike TeamMemberCount, this falls back to 0 when no row is cached.
			return (mRoleConfig != null) ? mRoleConfig.expcount : 0;
		}
	}
	
	public int lastLevelExp
	{
		get
		{
			// Reads the previous level's row, so level 5 returns row 4's exp, and level 1 returns
			// 0.
			if( mRoleConfig.level > 1 )
			{
				return ConfigMgr.Instance.RoleRole.configs[ mRoleConfig.level - 1 ].exp;}
			return 0;
		}
	}
}
