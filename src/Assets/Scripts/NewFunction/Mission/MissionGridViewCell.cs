/*
 * Grid cell that shows one MissionItem: its icon, name, description and award items. Accepted
 * missions also show a progress counter, and any other state shows a finished marker. The receive
 * handler forwards the click to actionDelegate, which MissionUi sets so it can find the mission
 * from the cell's row.
 */
using UnityEngine;

public delegate void MissionGridViewCellDelegate(MissionGridViewCell objCell);

public class MissionGridViewCell : tk2dUIGridViewCell
{
	public tk2dSprite sprIcon;
	public tk2dUILabel lblName;
	public tk2dUILabel lblDesc;
	public tk2dUILabel lblState;
	public GameObject objFinish;
    public MissionGridViewCellDelegate actionDelegate;
    public ItemContainer awardContainer;
    public tk2dUIItem recvBtn;

	public void SetUIData(MissionItem mission)
	{
		sprIcon.SetSprite(mission.Icon);
        lblName.text = mission.Name;
        lblDesc.text = mission.Desc;
        awardContainer.SetData(mission.AwardItems);
        if (mission.state == MissionState.Accepted)
        {
            // Example: 2 of 5 done shows "(2/5)".
            lblState.text = "(" + mission.DoneNum + "/" + mission.ConditionNum + ")";
            lblState.gameObject.SetActive(true);
            objFinish.SetActive(false);
        }
        else
        {
            lblState.gameObject.SetActive(false);
            objFinish.SetActive(true);
        }
	}

    private void OnReceiveClick() {
        if (null != actionDelegate)
        { 
            actionDelegate(this); 
        }
    }
}
