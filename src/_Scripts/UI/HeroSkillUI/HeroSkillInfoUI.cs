/*
 * Renders one HeroSkillInfo as a grid cell. Personal rows look the skill up in the SkillSkill
 * config, split its description into a four-character title and a body, and colour the name with a
 * bracketed hex tag; locked rows add an unlock note built from stage minus one. Evolution rows
 * hide the title label, use the wider evolution description layout and append +N for stages above
 * 1.
 */
using UnityEngine;

public class HeroSkillInfoUI : BaseItem {

	public Color32 unlockColor;
    public Color32 notUnlockColor;
    public Color bgColor;
    public tk2dBaseSprite bgObject;
    public tk2dUILabel nameLabel;
    public tk2dUILabel descLabel;
    public tk2dUILabel unlockDescLabel;
    public tk2dUILabel descNameLabel;

    private HeroSkillInfo heroSkillInfo;
    /// <summary>
    /// Reused buffer: GetDesc returns this same array on every call.
    /// </summary>
    private string[] desc = new string[2];

    /// <summary>
    /// Layout values: name Y positions for unlocked and locked rows, plus description X and width
    /// for personal and evolution rows.
    /// </summary>
    public float unlockY = -47f;
    public float notUnlockY = -32f;
    public float personalX = 222f;
    public float evolutionX = 165f;
    public int personalD = 330;
    public int evolutionD = 366;

    public override void SetData(object data, int index) {
        heroSkillInfo = (HeroSkillInfo)data;
        // Even rows get bgColor and odd rows get white.
        bgObject.color = index % 2 == 0 ? bgColor : Color.white;

        if (heroSkillInfo.GetState() == EHeroSkillState.Personal) {
            // With no config entry the method returns early, and the labels keep whatever they
            // showed before.
            if (!ConfigMgr.Instance.SkillSkill.configs.ContainsKey(heroSkillInfo.GetID())) {
                //配表中没有改ID的枚举值
                return;
            }

            descNameLabel.gameObject.SetActive(true);
            descLabel.transform.localPosition = new Vector3(personalX, descLabel.transform.localPosition.y, descLabel.transform.localPosition.z);
            descLabel.width = personalD;

            SkillSkillConfig skillConfig = ConfigMgr.Instance.SkillSkill.configs[heroSkillInfo.GetID()];

            if (heroSkillInfo.IsStage()) {
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, unlockY, nameLabel.transform.localPosition.z);
                nameLabel.text = GetHexadecimalColor(unlockColor) + skillConfig.name;

                string[] strs = GetDesc(skillConfig.desc);
                descNameLabel.text = strs[0];
                descLabel.text = strs[1];
                unlockDescLabel.text = string.Empty;
            } else {
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, notUnlockY, nameLabel.transform.localPosition.z);
                nameLabel.text = GetHexadecimalColor(notUnlockColor) + skillConfig.name;

                string[] strs = GetDesc(skillConfig.desc);
                descNameLabel.text = strs[0];
                descLabel.text = strs[1];
                // Locked rows show the format string filled with stage - 1, wrapped in square
                // brackets.
                unlockDescLabel.text = "[" + Utility.GetFormatString(300055, heroSkillInfo.GetStage() - 1) + "]";
            }
        } else if (heroSkillInfo.GetState() == EHeroSkillState.Evolution) {
            unlockDescLabel.text = string.Empty;

            descNameLabel.gameObject.SetActive(false);
            descLabel.transform.localPosition = new Vector3(evolutionX, descLabel.transform.localPosition.y, descLabel.transform.localPosition.z);
            descLabel.width = evolutionD;
            if (heroSkillInfo.IsStage()) {
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, unlockY, nameLabel.transform.localPosition.z);

                // Stage 3 gives "+2", and stage 1 gives no suffix.
                string text = heroSkillInfo.GetStage() - 1 > 0 ? "+" + (heroSkillInfo.GetStage() - 1) : string.Empty;

                nameLabel.text = GetHexadecimalColor(unlockColor) + heroSkillInfo.GetEvolutionName() + text;
                descLabel.text = heroSkillInfo.GetEvolutionDesc();

            } else {
                // Locked evolution rows also use unlockY; only the colour tag differs from the
                // unlocked branch.
                nameLabel.transform.localPosition = new Vector3(nameLabel.transform.localPosition.x, unlockY, nameLabel.transform.localPosition.z);

                string text = heroSkillInfo.GetStage() - 1 > 0 ? "+" + (heroSkillInfo.GetStage() - 1) : string.Empty;

                nameLabel.text = GetHexadecimalColor(notUnlockColor) + heroSkillInfo.GetEvolutionName() + text;
                descLabel.text = heroSkillInfo.GetEvolutionDesc();
            }
        }
    }

    private string[] GetDesc(string _desc) {
        if (null == desc) {
            Debug.LogError("desc value null");
            return null;
        }

        // The title is the first four characters and the body is the rest; a description shorter
        // than four characters throws ArgumentOutOfRangeException.
        desc[0] = _desc.Substring(0, 4);
        desc[1] = _desc.Substring(4, _desc.Length - 4);
        return desc;
    }

    /// <summary>
    /// 获取十六进制字体颜色
    /// </summary>
    private string GetHexadecimalColor(Color32 _color) {
        // Each channel becomes two lowercase hex digits and alpha is dropped, so Color32(255, 128,
        // 0) gives "[ff8000]".
        return "[" + _color.r.ToString("x2") + _color.g.ToString("x2") + _color.b.ToString("x2") + "]";
    }
}
