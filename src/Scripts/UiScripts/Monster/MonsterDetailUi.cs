/*
 * Shows a monster's details. UpdateMonsterData copies an IllustrateItem's text fields into labels.
 * Show activates the panel and plays the show animation on the content, while Hide only plays the
 * hide animation and leaves deactivation to MonsterDetailContentUi when that animation completes.
 */
using UnityEngine;
using PVE.CLT;

public class MonsterDetailUi : MonoBehaviour
{
	public tk2dUIModel mdlCharactar;
	public tk2dUILabel lblName;
    public tk2dUILabel lblDesc;
    public tk2dUILabel lblActScope;
    public tk2dUILabel lblActType;
    public tk2dUILabel lblDefense;
    public tk2dUILabel lblSpeed;
    public MonsterDetailContentUi objContent;
  
    public void UpdateMonsterData(IllustrateItem illustrate)
    {
        lblName.text = illustrate.name;
        lblDesc.text = illustrate.desc;
        lblActScope.text = illustrate.ActScope;
        lblActType.text = illustrate.ActType;
        lblDefense.text = illustrate.Defense;
        lblSpeed.text = illustrate.Speed;
    }
    public void Show()
    {
        gameObject.SetActive(true);
        objContent.animation.Play("anim_alert_show");
    }

    public void Hide()
    {
        objContent.animation.Play("anim_alert_hide");
    }

    void OnCloseClick()
    {
        Hide();
    }
}
