/*
 * Shows one instance on a chapter route map and handles taps on it. SetData chooses a box button
 * or a stage button, sets the icon, stars and markers, then moves the item to its route point.
 * Both click handlers store the requested action in isType and pass through isShowGuideTips before
 * acting. The static fields are shared by all items, so the order in which items are filled
 * changes the result.
 */
using UnityEngine;

public class InstanceItemUi : BaseItem {
	public tk2dUIItem bgBtn;
	public GameObject boxBtn;
	
	public SpawnStar spawnObj; 
	public tk2dBaseSprite iconObj;
	
	public tk2dUIItem boxOpenedObj;//已开启箱子显示按钮
	public tk2dUIItem boxCloseObj;//未开启箱子按钮
	public tk2dUIItem boxCanOpenObj;//可开启箱子图标
	
	public InstanceDetailItemUi instanceDetailUi;
	
	/// <summary>
	/// A battleable item sets this back to true, and the first locked item after it clears it, so
	/// any further locked items in the same pass are hidden.
	/// </summary>
	public static bool isFirst = true;
	public static int CurInstanceIndex = -1;
	
	public GameObject ShowGuideObj;
	public GameObject largerObj;
	public tk2dBaseSprite largerIconObj; 
	public SpawnStar largerSpawnObj;
	
	public GameObject normalObj;
	
	public GameObject ShowCurObj;
	
	public GameObject curPos1;
	public GameObject curPos2;
	public GameObject curPos3;
	
	public static bool canShowCur = true;
	
	void Start()
	{
		bgBtn.OnClick += bgBtnClick;
		boxOpenedObj.OnClick += boxBtnClick;
		boxCloseObj.OnClick += boxBtnClick;
		boxCanOpenObj.OnClick += boxBtnClick;
	}
	
	/// <summary>
	/// 0 means the background was tapped and details should open; 1 means a box button was tapped
	/// and the box should open. It is read later inside the confirmation callback.
	/// </summary>
	int isType;
	InstanceItem mItem;
	
	void bgBtnClick()
	{
		isType = 0;
		if(mItem.canbattle == false && mItem.iswin == false)
		{
			// Locked and not won: if the player already meets the chapter level, a fixed alert is
			// shown. Otherwise the message is formatted with the required level.
			if(mItem.ChapterConfig.level <= RoleManager.msInst.RoleInfo.level)
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,100112);
				return;//还未开启
			}
			else
			{
				Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg_String,Utility.GetFormatString(300125,mItem.ChapterConfig.level));
				return;
			}
		}
		
		isShowGuideTips();
	}
	
	void ShowDetail()
	{
		instanceDetailUi.gameObject.SetActive(true);
		instanceDetailUi.SetData(mItem);
	}
	
	void boxBtnClick()
	{
		isType = 1;
		if(mItem.canbattle == false && mItem.iswin == false)
		{
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg,100112);//还未开启
			return;
		}
		
		isShowGuideTips();
	}
	
	void OpenInstanceBox()
	{
		// Only a battleable box that is not yet won can be opened. If vitality is below the
		// instance cost, the buy/use prompt opens instead of sending the request.
		if(mItem.canbattle && mItem.iswin == false)
		{
			if (RoleManager.msInst.RoleInfo.vitality < mItem.instanceConfig.vitality)
			{
				UiTransmit.msInst.GetAlertUi().ShowLessUseOrBuyUi(ELessItemType.LIT_Vitality);
				return;
			}
			
			Events.msInst.DispatchEvent(enumGameEvent.GE_Condition_BtnClick,null); 
			ChapterManager.msInst.RequestChapter_OpenInstanceBox(mItem.id);
		}
	}
	
	void isShowGuideTips()
	{
		// A nonzero guided id naming another instance makes the player confirm first; the chosen
		// action runs only on OK.
		if(ChapterManager.msInst.CurGuideInstanceId != 0 
			&& ChapterManager.msInst.CurGuideInstanceId != mItem.id)
		{
			UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL,Utility.getDescFromDef(200204),delegate(AlertReturnType retn) {
				if (retn == AlertReturnType.OK) {
					if(isType == 0)
					{
						ShowDetail();
					}
					else{
						OpenInstanceBox();
					}
				}});
		}
		else{
			if(isType == 0)
			{
				ShowDetail();
			}
			else{
				OpenInstanceBox();
			}
		}
	}
	
	public override void SetData (object data, int index)
	{
		mItem = data as InstanceItem;
		mIndex = index;
		
		if(mItem == null)
			return;
		if(mItem.canbattle)
		{
			isFirst = true;
		}
		else{
			if(isFirst == false)
			{
				boxBtn.gameObject.SetActive(false);
				this.bgBtn.gameObject.SetActive(false);
				
				if(ShowGuideObj != null)
				{
					ShowGuideObj.SetActive(false);
				}
				
				if(ShowCurObj != null)
				{
					ShowCurObj.SetActive(false);
				}
				return;
			}
			isFirst = false;
		}
			
		if(ShowGuideObj !=null)
			ShowGuideObj.SetActive(mItem.id == ChapterManager.msInst.CurGuideInstanceId);
		if(ShowCurObj != null)
		{
			// While no guide is active, the last playable, unwon item filled leaves its index
			// here. A guided item overrides it below.
			if(mItem.canbattle && mItem.iswin == false && ChapterManager.msInst.CurGuideInstanceId == 0)
			{
				CurInstanceIndex = index;
			}
			
			if(!ShowGuideObj.activeSelf)
			{
				InstanceItem instanceItem = ChapterManager.msInst.Query_Unlock_Instance(10004);
				// The marker shows only when canShowCur allows it, no guide is active, this item
				// is playable but unwon, and the instance returned by the fixed query is won.
				ShowCurObj.SetActive(canShowCur && ChapterManager.msInst.CurGuideInstanceId == 0
					&& mItem.canbattle && mItem.iswin == false 
					&& instanceItem.iswin == true);
			}
			else{
				ShowCurObj.SetActive(false);
			}
			
			
		}
		
		
		if(mItem.id == ChapterManager.msInst.CurGuideInstanceId && ChapterManager.msInst.CurGuideInstanceId != 0)
		{
			CurInstanceIndex = index;
		}
		
		// The box shows as opened when won, openable when battleable, and closed otherwise;
		// markers move to curPos1.
		if(mItem.instanceConfig.box == 1)
		{
			boxBtn.gameObject.SetActive(true);
			this.bgBtn.gameObject.SetActive(false);
			if(mItem.iswin)
			{
				this.boxOpenedObj.gameObject.SetActive(true);
				this.boxCanOpenObj.gameObject.SetActive(false);
				this.boxCloseObj.gameObject.SetActive(false);
			}else{
				this.boxOpenedObj.gameObject.SetActive(false);
				if(mItem.canbattle)
				{
					this.boxCanOpenObj.gameObject.SetActive(true);
					this.boxCloseObj.gameObject.SetActive(false);
				}
				else{
					this.boxCanOpenObj.gameObject.SetActive(false);
					this.boxCloseObj.gameObject.SetActive(true);
				}
			}
			
			ShowCurObj.transform.localPosition = curPos1.transform.localPosition;
			ShowGuideObj.transform.localPosition = curPos1.transform.localPosition;
		}else{
			boxBtn.gameObject.SetActive(false);
			this.bgBtn.gameObject.SetActive(true);
			
			// The last item uses the larger art and curPos3, while the others use the normal art
			// and curPos2.
			if(mItemCount == index + 1)
			{
				largerObj.SetActive(true);
				normalObj.SetActive(false);
				Utility.SetSpriteName(largerIconObj,mItem.instanceConfig.icon,string.Empty,!mItem.canbattle);
				largerSpawnObj.SetStar(mItem.star);
				ShowCurObj.transform.localPosition = curPos3.transform.localPosition;
				ShowGuideObj.transform.localPosition = curPos3.transform.localPosition;
				
				
			}else{
				largerObj.SetActive(false);
				normalObj.SetActive(true);
				Utility.SetSpriteName(iconObj,mItem.instanceConfig.icon,string.Empty,!mItem.canbattle);
				spawnObj.SetStar(mItem.star);
				ShowCurObj.transform.localPosition = curPos2.transform.localPosition;
				ShowGuideObj.transform.localPosition = curPos2.transform.localPosition;
				
			}
		}
		
		if(ConfigMgr.Instance.ChapterChapter.configs.ContainsKey(mItem.instanceConfig.chapter))
		{
			ChapterChapterConfig chapter = ConfigMgr.Instance.ChapterChapter.configs[mItem.instanceConfig.chapter];
			if(ConfigMgr.Instance.RouteRoute.configs.ContainsKey(chapter.route))
			{
				// Route points are indexed by item index, so item i sits on point i of its chapter
				// route; z is kept.
				RouteRouteInstanceConfig routeInstanceConfig = ConfigMgr.Instance.RouteRoute.configs[chapter.route].instance[index];
				this.transform.localPosition = new Vector3(routeInstanceConfig.x,routeInstanceConfig.y,transform.localPosition.z);
			}
		}
	}
}
