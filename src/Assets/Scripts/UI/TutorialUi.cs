/*
 * Drives the tutorial overlay for the step that TutorialManager reports as current. ShowItem
 * switches the finger, portraits, message boxes, mask and click boxes according to the step's
 * prompt type. ShowNext marks the current step finished, reports it to DCLevels, and then either
 * shows the next step or clears the tutorial and hides this object. ShowNext is reached from the
 * msg1Btn click, the GE_TUTORIAL_NEXT event, a confirmed skip, and ShowItem when it is given null.
 * Update animates the finger between targets using real time.
 */
using UnityEngine;
using System.Timers;

public delegate void TutorialUiMsgClickDelegate(TutorialUi ui, TutorialStep item);
public delegate void TutorialUiMsgWillShowDelegate(TutorialUi ui, TutorialStep item);
public class TutorialUi : MonoBehaviour {


	/// <summary>
	/// Depth values for the whole overlay. nowZ records the value last applied by MoveZDefault or
	/// MoveZOverAlert. FINGER_Z is multiplied by 10 wherever it is used, giving the finger a z
	/// offset of -20.
	/// </summary>
	public const int TUTORIAL_Z = -450;
	public const int TUTORIAL_Z_OVER_ALERT = -600;
	public static int nowZ = TUTORIAL_Z;
	public const int FINGER_Z = -2;

    public tk2dUIItem btnSkip;
    public tk2dSlicedSprite sprBg;

    public PicLoadUi sprGeezer;
    public PicLoadUi sprGeezer1;

    public tk2dSprite sprGeezerName;

    public tk2dUILabel lblMsg;
    public tk2dUILabel lblMsg1;

    public GameObject objMsg;
    public GameObject objMsg1;

    public tk2dSprite sprLight;

    public tk2dSpriteAnimator sprAnimFinger;

    public GameObject objFinger;

    public tk2dUIMask visibleMask;
    public tk2dUIItem btnBox;

    public BoxMask btnBoxsContainer;

    public tk2dUIItem msg1Btn;

    public GameObject msgEff1;

    public tk2dUILabel[] msgObjs;

    /// <summary>
    /// Id of the last step reported to DCLevels.begin, so that begin fires only once per step id
    /// even when ShowItem runs again for the same step.
    /// </summary>
    private int iStep = -1;
    /// <summary>
    /// Target of the finger glide. The z offset is added to it only when a glide runs, not when it
    /// is stored.
    /// </summary>
    private Vector3 vDest = Vector3.zero;
    /// <summary>
    /// Finger movement per 0.01 s of real time, worked out in ShowItem as one fiftieth of the full
    /// path.
    /// </summary>
    private Vector3 vtmp = Vector3.zero;
    private float lastTime;
    /// <summary>
    /// Seconds of glide left; Update moves the finger only while this is above zero.
    /// </summary>
    private float fTime = 0f;

    /// <summary>
    /// Real time when the finger was last given a usable target. ShowItem uses it to choose between
    /// a glide and a jump.
    /// </summary>
    private float fLastTime = 0;

    private int lastStep = -1;

    /// <summary>
    /// willShowDelegate runs before any layout in ShowItem. clickDelegate runs in ShowNext before
    /// the step is marked finished.
    /// </summary>
    public TutorialUiMsgWillShowDelegate willShowDelegate = null;
    public TutorialUiMsgClickDelegate clickDelegate = null;

    /// <summary>
    /// Shows the current step at once if one already exists when the overlay is created.
    /// </summary>
    private void Awake()
    {
        if (TutorialManager.msInst.NowTutorialStep != null)
        {
            ShowItem(TutorialManager.msInst.NowTutorialStep);
        }
    }


    private void Start()
    {
        msg1Btn.OnClick += msg1BtnClick;
        // Every press on any tk2d UI item is rebroadcast as GE_UIItem_Click carrying the pressed
        // item.
        tk2dUIManager.Instance.OnAnyPress += AnyPress;
    }

    //按下任何按钮都通知各界面的引导
    private void AnyPress()
    {
        Events.msInst.DispatchEvent(enumGameEvent.GE_UIItem_Click, tk2dUIManager.Instance.PressedUIItem);
    }

    private void msg1BtnClick()
    {
        ShowNext();
    }

	private void OnEnable()
	{
		// The listener is added on enable and removed on disable, so the next-step event does
		// nothing while the overlay is hidden.
		RegisterEvents();
	}

	private void OnDisable()
	{
		Events.msInst.RemoveEventListener(this);
	}

	private void RegisterEvents()
	{
		Events.msInst.AddEventListener(enumGameEvent.GE_TUTORIAL_NEXT, OnShowNextEvent, this);
	}

    void OnSkipClick()
    {
        // After OK, the skip is logged under the same step key used by begin and complete, and
        // TutorialManager skips by step id and clears the current tutorial. ShowNext then shows
        // the next step if HaveNextStep reports one, and otherwise hides the overlay.
        UiTransmit.msInst.GetAlertUi().Show(AlertType.OKANDCANCEL, (int)GameString.STATUS_SHURU_QUEDING, delegate(AlertReturnType retn)
        {
            if (retn == AlertReturnType.OK)
            {
                TutorialStep tutorial = TutorialManager.msInst.NowTutorialStep;
                if (tutorial  != null)
                {
                    // D3 pads the id to three digits: id 7 gives step007.
                    DCLevels.fail("step"+tutorial.mStepConfig.id.ToString("D3"), "skip");
                    TutorialManager.msInst.SkipTutorialByStep(tutorial.mStepConfig.id);
                }
                
                TutorialManager.msInst.ClearNowTutorial();
                ShowNext();
            }
        });
    }

    public void MoveZDefault()
    {
        Vector3 v = gameObject.transform.position;
        v.z = TUTORIAL_Z;
        gameObject.transform.position = v;

        nowZ = TUTORIAL_Z;
    }

    public void MoveZOverAlert()
    {
        Vector3 v = gameObject.transform.position;
        v.z = TUTORIAL_Z_OVER_ALERT;
        gameObject.transform.position = v;

        nowZ = TUTORIAL_Z_OVER_ALERT;
    }


    /// <summary>
    /// Places and sizes visibleMask, rebuilds it for the new size, then deactivates its GameObject.
    /// </summary>
    private void LayoutMasks(float x, float y, float w, float h)
    {
        visibleMask.transform.localPosition = new Vector3(x, y, 0);

        visibleMask.size = new Vector2(w, h);
        visibleMask.Build();

        visibleMask.gameObject.SetActive(false);
    }

    private void LayoutMsg(string msg, TutorialDirection dir)
    {
        // Only dir affects the layout. Right puts the label's right pivot at x 100, the effect at
        // x -267 and the mirrored portrait (xScale -1) at x 230. Every other direction uses a left
        // pivot at x -152, the effect at x 432 and the portrait at x -320.
        Vector3 v = objMsg1.transform.localPosition;
        if (dir == TutorialDirection.Right)
        {
            Vector3 v2 = lblMsg1.transform.localPosition;
            lblMsg1.pivot = UIWidget.Pivot.Right;
            v2.x = 100;
            v2.y = -256;
            lblMsg1.transform.localPosition = v2;

            Vector3 v3 = msgEff1.transform.localPosition;
            v3.x = -267;
            v3.y = -261;
            msgEff1.transform.localPosition = v3;

            sprGeezer1.xScale = -1;

            sprGeezer1.transform.localPosition = new Vector3(230, -194, -10);
        }
        else
        {
            Vector3 v2 = lblMsg1.transform.localPosition;
            lblMsg1.pivot = UIWidget.Pivot.Left;
            v2.x = -152;
            v2.y = -256;
            lblMsg1.transform.localPosition = v2;

            Vector3 v3 = msgEff1.transform.localPosition;
            v3.x = 432;
            v3.y = -261;
            msgEff1.transform.localPosition = v3;

            sprGeezer1.xScale = 1;

            sprGeezer1.transform.localPosition = new Vector3(-320, -194, -10);
        }
    }

    /// <summary>
    /// Ticks only after more than 0.01 s of real time, so the glide keeps going even when
    /// Time.timeScale is 0. Each tick moves the finger by vtmp*dt/0.01. Because vtmp is one
    /// fiftieth of the path, the whole path takes 0.5 s. For example, with a 100-unit path vtmp is
    /// 2, and a 0.02 s tick moves the finger 4 units. When fTime runs out, the finger snaps exactly
    /// onto vDest plus the -20 z offset.
    /// </summary>
    private void Update()
    {
        float dt;
        if (fTime > 0)
        {
            dt = Time.realtimeSinceStartup - lastTime;
            if (dt > 0.01f)
            {
                fTime-=dt;
                lastTime = Time.realtimeSinceStartup;
                if (fTime <= 0)
                {
                    objFinger.transform.localPosition = vDest + new Vector3(0, 0, FINGER_Z * 10);
                }
                else
                {
                    objFinger.transform.localPosition += vtmp*dt/0.01f;
                }
            }
        }
    }

    public void ShowItem(TutorialStep item)
    {
        // A null step is treated as already done, and the overlay moves on at once.
        if (item == null)
        {
            ShowNext();
            return;
        }
        if (willShowDelegate != null)
        {
            willShowDelegate(this, item);
        }
        TutorialStep tutorial = TutorialManager.msInst.NowTutorialStep;
        if (tutorial != null && iStep != tutorial.mStepConfig.id)
        {
            iStep = tutorial.mStepConfig.id;
            DCLevels.begin("step" + tutorial.mStepConfig.id.ToString("D3"));
        }

        sprBg.gameObject.SetActive(item.IsShowBg && ConfigMgr.Instance.TutorialGuide.configs[TutorialManager.msInst.NowTutorialStep.mStepConfig.guideid].force == 1 && !(TutorialPrompt.FingerNoBg == item.ItemType));


        // Every label gets the same text; later only the label whose index equals the step's
        // direct stays active.
        foreach(tk2dUILabel l in msgObjs)
        {
            l.text = Utility.changeEnterString(item.Msg); 
        }
        lblMsg1.text = Utility.changeEnterString(item.Msg);

        Vector3 v = sprGeezer.transform.localPosition;
        v.x = item.GeezerPoint.x;
        v.y = item.GeezerPoint.y;
        sprGeezer.transform.localPosition = v;

        sprGeezer.iconPath = "UI/Texture/Pic/" + item.SpriteIconName;

        btnSkip.gameObject.SetActive(false);
        if (item.ItemType == TutorialPrompt.MsgAndFinger || item.ItemType == TutorialPrompt.FingerNoBg)
        {
            // The click-box container is shown only when the step's guide config has force equal
            // to 1.
            btnBoxsContainer.gameObject.SetActive(ConfigMgr.Instance.TutorialGuide.configs[item.mStepConfig.guideid].force == 1);
            btnBox.gameObject.SetActive(false);

            objFinger.gameObject.SetActive(true);
            // If a usable target was set less than 5 s ago, the finger glides for 0.5 s from where
            // it is now to the new point. Otherwise it jumps straight to the point, without the z
            // offset. If the new point equals vDest, no new glide starts.
            if (Time.realtimeSinceStartup - fLastTime < 5f)
            {
                if (vDest != item.fingerPoint)
                {
                    // A point equal to (Screen.width, Screen.height) never becomes a glide target
                    // and never refreshes fLastTime.
                    if (!(item.fingerPoint.x == Screen.width && item.fingerPoint.y == Screen.height))
                    {
                        vDest = item.fingerPoint;
                        fTime = 0.5f;
                        lastTime = Time.realtimeSinceStartup;
                        vtmp = (vDest + new Vector3(0,0,FINGER_Z * 10) - objFinger.transform.localPosition)/50f;
                    }
                }
            }
            else
            {
                objFinger.transform.localPosition = item.fingerPoint;
            }
            if (!(item.fingerPoint.x == Screen.width && item.fingerPoint.y == Screen.height))
            {
                fLastTime = Time.realtimeSinceStartup;
            }
            

            // MsgAndFinger also shows the first portrait and message; FingerNoBg shows only the
            // finger.
            sprGeezer.gameObject.SetActive(TutorialPrompt.MsgAndFinger == item.ItemType);
            objMsg.gameObject.SetActive(TutorialPrompt.MsgAndFinger == item.ItemType);

            sprGeezer1.gameObject.SetActive(false);
            objMsg1.SetActive(false);
            msg1Btn.gameObject.SetActive(false);
        }
        else if(item.ItemType == TutorialPrompt.Finger)
        {
            btnBoxsContainer.gameObject.SetActive(ConfigMgr.Instance.TutorialGuide.configs[item.mStepConfig.guideid].force == 1);
            btnBox.gameObject.SetActive(false);

            objFinger.gameObject.SetActive(true);
            if (Time.realtimeSinceStartup - fLastTime < 5f)
            {
                if (vDest != item.fingerPoint)
                {
                    if (!(item.fingerPoint.x == Screen.width && item.fingerPoint.y == Screen.height))
                    {
                        vDest = item.fingerPoint;
                        fTime = 0.5f;
                        lastTime = Time.realtimeSinceStartup;
                        vtmp = (vDest + new Vector3(0,0,FINGER_Z * 10) - objFinger.transform.localPosition) / 50f;
                    }
                }
            }
            else
            {
                objFinger.transform.localPosition = item.fingerPoint;
            }
            if (!(item.fingerPoint.x == Screen.width && item.fingerPoint.y == Screen.height))
            {
                fLastTime = Time.realtimeSinceStartup;
            }


            sprGeezer.gameObject.SetActive(false);
            objMsg.gameObject.SetActive(false);

            sprGeezer1.gameObject.SetActive(false);
            objMsg1.SetActive(false);
            msg1Btn.gameObject.SetActive(false);
        }
        else if(item.ItemType == TutorialPrompt.inputNoWord)
        {
            btnBoxsContainer.gameObject.SetActive(false);
            btnBox.gameObject.SetActive(true);

            objFinger.gameObject.SetActive(false);

            sprGeezer.gameObject.SetActive(false);
            objMsg.gameObject.SetActive(false);

            sprGeezer1.gameObject.SetActive(false);
            objMsg1.SetActive(false);
            msg1Btn.gameObject.SetActive(false);
        }
        else if (item.ItemType == TutorialPrompt.Dialog || item.ItemType == TutorialPrompt.NoShow)
        {
            sprGeezer1.iconPath = "UI/Texture/Pic/" + item.SpriteIconName;
            sprGeezer1.gameObject.SetActive(TutorialPrompt.Dialog == item.ItemType);
            objMsg1.SetActive(TutorialPrompt.Dialog == item.ItemType);

            btnBoxsContainer.gameObject.SetActive(true);
            btnBox.gameObject.SetActive(false);

            objFinger.gameObject.SetActive(false);

            sprGeezer.gameObject.SetActive(false);
            objMsg.gameObject.SetActive(false);
            sprBg.gameObject.SetActive(false);

            msg1Btn.gameObject.SetActive(true);
        }
        else if(item.ItemType == TutorialPrompt.msg)
        {
            sprGeezer1.gameObject.SetActive(false);
            objMsg1.SetActive(false);

            btnBoxsContainer.gameObject.SetActive(false);
            btnBox.gameObject.SetActive(false);

            objFinger.gameObject.SetActive(false);

            sprGeezer.gameObject.SetActive(true);
            objMsg.gameObject.SetActive(true);
            sprBg.gameObject.SetActive(false);

            msg1Btn.gameObject.SetActive(true);
        }
        else
        {
            btnBoxsContainer.gameObject.SetActive(false);
            btnBox.gameObject.SetActive(true);
            lblMsg.gameObject.SetActive(true);

            objFinger.gameObject.SetActive(false);

            sprGeezer.gameObject.SetActive(true);
            objMsg.gameObject.SetActive(true);

            sprGeezer1.gameObject.SetActive(false);
            objMsg1.SetActive(false );
            msg1Btn.gameObject.SetActive(true);
        }

        sprBg.gameObject.SetActive(false);

        LayoutMsg(item.Msg,item.GeezerDir);

        // A direct value outside the array's range leaves every one of these labels hidden.
        for (int i = 0; i < msgObjs.Length; i++)
        {
            msgObjs[i].gameObject.SetActive(i == item.mStepConfig.direct);
        }

        // Moves the message box in world space to the config point while keeping its own z.
        objMsg.transform.position = new UnityEngine.Vector3(item.mStepConfig.point_x, item.mStepConfig.point_y, objMsg.transform.position.z);
        float x = 0;
        float y = 0;
        if (item.IsVisiblePointValid())
        {
            x = item.visiblePoint.x;
            y = item.visiblePoint.y;
        }
        else
        {
            x = item.visiblePoint.x;
            y = item.visiblePoint.y;
        }
        // The mask and the click boxes get the same rectangle, so they cover the same area.
        LayoutMasks(x, y, item.visibleSize.x, item.visibleSize.y);
        btnBoxsContainer.LayoutBoxs(x, y, item.visibleSize.x, item.visibleSize.y);
    }

    public void ShowNext()
    {
        TutorialStep tutorial;
        tutorial = TutorialManager.msInst.NowTutorialStep;
        if (tutorial != null)
        {
            if (clickDelegate != null)
            {
                clickDelegate(this, TutorialManager.msInst.NowTutorialStep);
            }
            // The second argument tells TutorialManager whether the config's next is 0.
            TutorialManager.msInst.SetFinishStep(tutorial.mStepConfig.id, tutorial.mStepConfig.next == 0, false, false);
            DCLevels.complete("step" + tutorial.mStepConfig.id.ToString("D3"));
        }
        // With no next step, the tutorial is cleared and the overlay deactivates itself, which
        // also removes its event listener through OnDisable.
        if (!TutorialManager.msInst.HaveNextStep())
        {
            TutorialManager.msInst.ClearNowTutorial();
            this.gameObject.SetActive(false);
        }
        else
        {
            TutorialStep tut = TutorialManager.msInst.NextStep();
            ShowItem(tut);
        }
    }

    private void OnShowNextEvent(object param)
    {
        ShowNext();
    }
}
