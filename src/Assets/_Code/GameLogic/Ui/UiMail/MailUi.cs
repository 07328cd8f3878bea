/*
 * Root mail window that switches between the system and friend panels. The state field tracks the
 * tab: 0 system, 1 friend, 2 battle. Each enable reopens the system tab and restarts a frame
 * counter, and LateUpdate uses that counter to start the mail tutorial on the second frame. When a
 * mail state change carries items, a sound plays. Closing pops the game state.
 */
using UnityEngine;

public class MailUi : MonoBehaviour {

    public tk2dUIItem closeBtn;
    public MailSystemUi systemUi;
    public MailFriendUi friendUi;
    //新手引导
    int UpdateIndex = 0;
    void Awake()
    {
        closeBtn.OnClick += closeBtnClick;
        Events.msInst.AddEventListener(enumGameEvent.GE_Mail_State_Change, setNewFun);
        // This call passes null at Awake, so no sound plays.
        setNewFun(null);
    }

    void OnDestroy()
    {
        Events.msInst.RemoveEventListener(enumGameEvent.GE_Mail_State_Change, setNewFun);
    }

    void setNewFun(object param)
    {
        MailSystemItem tmp = param as MailSystemItem;
        if (tmp != null && tmp.itemList != null && tmp.itemList.Length > 0)
        {
            Audio.msInst.PlayAudioEffect("sound_yjhdwp");
        }
    }

	// Use this for initialization
	void Start () {
    }
    void OnEnable()
    {
        systemBtnClick();
        state = 0;
        RegisterEvents();
        UpdateIndex = 0;
    }
    //新手引導
    void LateUpdate()
    {
        // Frame 1 sets the counter to 1, frame 2 sets it to 2 and runs the tutorial, frame 3 sets
        // it to 3, after which the counter stops changing until the next OnEnable.
        if (UpdateIndex <= 2)
        {
            ++UpdateIndex;
            if (2 == UpdateIndex)
            {
                MailUiTutorialEx.UpdateTutorialData(this);            				
            }
        }	
    }
    void OnDisable()
    {
        Events.msInst.RemoveEventListener(this);
    }

    /// <summary>
    /// 注册事件
    /// </summary>
    void RegisterEvents()
    {
    }

    void getData(object param)
    {
        if(state == 0)
        {
            systemBtnClick();
        }
        else if (state == 1)
        {
            friendBtnClick();
        }
        else if (state == 2)
        {
            battleBtnClick();
        }
    }
    void systemBtnClick()
    {
        state = 0;
        systemUi.Show();
        friendUi.gameObject.SetActive(false);
    }
    void friendBtnClick()
    {
        state = 1;
        systemUi.gameObject.SetActive(false);
        friendUi.Show();
    }
    void battleBtnClick()
    {
        state = 2;
        // The battle tab hides both panels and shows nothing of its own here.
        systemUi.gameObject.SetActive(false);
        friendUi.gameObject.SetActive(false);
    }
    int state = 0;
    void closeBtnClick()
    {
        State.msInst.PopState();

        
    }
}
