/*
 * Holds the data shown after a PVP battle: outcome, team names, gold, exp, the left user and
 * drops. Each credit property returns a fixed amount for a win or a loss. All three return 0 when
 * CreditsManager's CreditsLsn reports failure.
 */
using System.Collections.Generic;

public class PvpCreditsResultData{
	public bool win;
	public string leftTeamName;
	public string rightTeamName;
	private string mRightName;
	public int gold;
	public int exp;
	public UserData leftUser;

	private List<BagItem> mDropList = new List<BagItem>();
	
	public string leftName{
		get{
			// leftUser must be assigned before leftName or level is read.
			return leftUser.name;
		}
	}
	public int level{
		get{
			return leftUser.level;
		}
	}
	public string rightName{
		get{
			return mRightName;
		}
		set{
			if (value == null){
				// A null value is only logged; it is still stored.
				Utility.LogError("PvpCreditsResultData rightName set null");
			}
			mRightName = value;
		}
	}
	public int selfCredits{
		get{
			if(isOutTime()){
				return 0;
			}
			if (win){
				return 5;
			}
			return 1;
		}
	}
	public int teamCredits{
		get{
			if(isOutTime()){
				return 0;
			}
			if (win){
				return 5;
			}
			return 0;
		}
	}
	public int otherTeamCredits{
		get{
			if(isOutTime()){
				return 0;
			}
			if (win){
				return 3;
			}
			return 0;
		}
	}
	private bool isOutTime(){
		// Runs on every read of a credit property, so each read queries CreditsManager again.
		bool success=CreditsManager.msInst.CreditsLsn();
		return(!success);
	}

	public int stamina{
		get{
			return 2;
		}
	}

	/// <summary>
	/// 可能為空。
	/// </summary>
	public List<BagItem> dropList
	{
		get
		{
			return mDropList;
		}
	}
}
