/*
 * Binds one novice MissionItem to a cell: name, description, award items, a progress label and,
 * when the config's progress flag is 1, a progress bar. Finished missions show full progress and
 * an active, coloured confirm sprite, and other missions show it grey. A commit tap on an
 * unfinished mission plays a warning sound and alert. On a finished one it starts
 * NoviceMissionAnim and asks MissionManager to complete it. Each UI helper logs and skips when its
 * field is unassigned.
 */
using UnityEngine;

public class NoviceMissionCellUI : BaseItem
{
    public tk2dUILabel nameLabel = null;
    public tk2dUILabel descLabel = null;
    public tk2dSprite sureSprite = null;
    public tk2dUITweenItem tweenItem = null;
    public tk2dUILabel missionProgressName = null;
    public tk2dUIProgressBar missionProgress = null;
    public NoviceMissionItemUI noviceMissionItem = null;
    public tk2dUIItem recvBtn;
	public NoviceMissionAnim noviceMissionAnim;

    /// <summary>
    /// Set by SetData and read by OnCommitMission; null after null data.
    /// </summary>
    private MissionItem missionItem = null;

    private string warningSound = "sound_tongyong_6";
    private string finishedMissionSound = "sound_tongyong_1";

    public override void SetData(object data)
    {
        missionItem = (MissionItem)data;
        if (missionItem == null)
        {
            // Null data hides the parent object, not only this cell.
            transform.parent.gameObject.SetActive(false);
            return;
        }

        bool isShowProgressValue = (1 == missionItem.mMissionConfig.progress)
            ? true
            : false;
        // Finished missions display ConditionNum/ConditionNum whatever DoneNum is, e.g. "5/5";
        // otherwise DoneNum/ConditionNum, such as "2/5".
        string missionProgressNameText = ((missionItem.state == MissionState.Finished)
            ? missionItem.ConditionNum
            : missionItem.DoneNum)
            + "/"
            + missionItem.ConditionNum;

        SetProgressActive(isShowProgressValue);
        SetItemList(missionItem.AwardItems);
        SetLabelValue(nameLabel, missionItem.Name);
        SetLabelValue(descLabel, missionItem.Desc);
        SetLabelValue(missionProgressName, missionProgressNameText);
        UpdateColor(missionItem.state == MissionState.Finished);

        if (isShowProgressValue)
        {
            // Both operands are float before dividing, so 2 of 5 gives 0.4 rather than an integer
            // 0.
            float progressValue = (missionItem.state == MissionState.Finished)
                ? missionItem.ConditionNum
                : missionItem.DoneNum;
            float maxProgressValue = missionItem.ConditionNum;
            SetProgressValue(progressValue / maxProgressValue);
        }
    }

    private void UpdateColor(bool _showColor)
    {
        if (null == sureSprite)
        {
            Debug.LogError("sureSprite value null");
            return;
        }

        if (null == tweenItem)
        {
            Debug.LogError("tweenItem value null");
            return;
        }

        // The tween runs only while finished, and the sprite is greyed when not.
        tweenItem.enabled = _showColor;
        Utility.SetSpriteGray(sureSprite, !_showColor);
    }
	
	private void OnCommitMission()
	{
		if (null == missionItem)
		{
			return;
		}

		if (null == noviceMissionAnim)
		{
			Debug.LogError("noviceMissionAnim value null");
			return;
		}

		// Unfinished missions never reach MissionManager; only the warning sound and an alert
		// message are raised.
		if (missionItem.state != MissionState.Finished)
		{
			Audio.msInst.PlayAudioEffect(warningSound);
			Events.msInst.DispatchEvent(enumGameEvent.GE_Alert_Msg, 100164);
			return;
		}
		
		noviceMissionAnim.Play();
		Audio.msInst.PlayAudioEffect(finishedMissionSound);
		MissionManager.msInst.RequestMissionComplete(missionItem.Id);
	}

    private void SetProgressActive(bool _isActive)
    {
        if (null == missionProgress)
        {
            Debug.LogError("missionProgress value null");
            return;
        } 

        missionProgress.gameObject.SetActive(_isActive);
    }

    private void SetProgressValue(float _value)
    {
        if (null == missionProgress)
        {
            Debug.LogError("missionProgress value null");
            return;
        }

        missionProgress.Value = _value;
    }

    private void SetLabelValue(tk2dUILabel _label, object _value)
    {
        // Unity's object truthiness also treats a destroyed label as missing.
        if (!_label)
        {
            Debug.LogError("_label value null");
            return;
        }

        _label.text = _value.ToString();
    }

    private void SetItemList(BagItem[] _bagItems)
    {
        if (null == noviceMissionItem)
        {
            Debug.LogError("noviceMissionItem value null");
            return;
        }

        noviceMissionItem.SetData(_bagItems);
    }
}
