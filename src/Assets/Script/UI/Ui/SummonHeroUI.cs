/*
 * Shows a summoned hero. SetHero checks that the card id exists in both the hero and item configs,
 * shows the stars, loads a model below the panel and sets the labels. If
 * CapsuleManager.hasHeroAndSetHero returns true for the card, the new tag is hidden and a
 * formatted text using the star config's fra_trans is shown instead. Showing dispatches
 * GE_UI_Mask, and OnCloseObject dispatches GE_UI_DisMask, unloads the model and destroys this
 * object.
 */
using UnityEngine;

public class SummonHeroUI : MonoBehaviour
{
	public tk2dUILabel heroName;
	public tk2dUIItem confirmBtn;
	public tk2dUILabel descNameLabel;
	public GameObject newTipObj;
	public SpawnStar spawnStar;
	
	private tk2dUIModel mode;

	public string getHeroSound="sound_hdzk";

	void OnDisable()
	{
        SummonHeroUITutorialEx.ClearTutorialData(this);
	}

	/// <summary>
	/// 设置显示的英雄
	/// </summary>
	/// <param name="_cardID">Card I.</param>
	public void SetHero(int _cardID)
	{
		if(ConfigMgr.Instance.HeroHero.configs.ContainsKey (_cardID) == false)
		{
			Debug.LogError("index == " + _cardID + "  hero value null");
			return;
		}

		if (ConfigMgr.Instance.ItemItem.configs.ContainsKey (_cardID) == false) {
			Debug.LogError("index == " + _cardID + "  ItemItem value null");
			return;
		}

		// Unloads the previous model first, so repeated SetHero calls do not leave several models
		// behind.
		if (mode) {
			tk2dUIModel.UnLoad(mode);
		}

		if (spawnStar == null)
		{
			Debug.LogError("spawnStar value null");
			return;
		}

		int hero_star = ConfigMgr.Instance.HeroHero.configs[_cardID].star;
		spawnStar.SetStar(hero_star);

		if(CapsuleManager.msInst.hasHeroAndSetHero((uint)_cardID))
		{
            // The star config is looked up by the hero's star count from the hero config.
            int fra_trans = ConfigMgr.Instance.HeroStar.configs[hero_star].fra_trans;
			newTipObj.SetActive(false);

			descNameLabel.gameObject.SetActive(true);
			SetDescName(Utility.GetFormatString(300129, fra_trans, ConfigMgr.Instance.ItemItem.configs [_cardID].name));
		}
		else
		{
			newTipObj.SetActive(true);
			descNameLabel.gameObject.SetActive(false);
		}

		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_Mask, ETutorialUIType.SummonHero);

		// The model is placed 90 units below this object, scaled to 1.1, and moved to this
		// object's layer.
		mode = tk2dUIModel.Load(ConfigMgr.Instance.HeroHero.configs[_cardID].icon, transform.position + Vector3.down * 90, Quaternion.identity);
		mode.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		Utility.SetLayer(mode.transform, gameObject.layer);
		
		if (heroName == null)
		{
			Debug.LogError("heroName value null");
			return;
		}
		
		if (ConfigMgr.Instance.ItemItem.configs.ContainsKey(_cardID) == false)
		{
			Debug.LogError("index == " + _cardID + "  item value null");
			return;
		}
		
		heroName.text = ConfigMgr.Instance.ItemItem.configs [_cardID].name;
	}

	/// <summary>
	/// 设置描述文字
	/// </summary>
	/// <param name="_descName">描述文字</param>
	private void SetDescName(string _descName)
	{
		if (!descNameLabel) 
		{
			Debug.LogError("descNameLabel value null");
			return;
		}

		descNameLabel.text = _descName; 
	}

	/// <summary>
	/// 关闭这个对象
	/// </summary>
	private void OnCloseObject()
	{
		if(mode)
		{
			tk2dUIModel.UnLoad(mode);
		}

		// Pairs with the GE_UI_Mask that SetHero dispatched.
		Events.msInst.DispatchEvent(enumGameEvent.GE_UI_DisMask, ETutorialUIType.SummonHero);
		Destroy(gameObject);
	}
}
