/*
 * Base panel for feeding materials into an item's strengthen experience. Subclasses supply the
 * material bag items and the experience per material through the virtual methods at the end. Each
 * add or remove changes the counts in StrengthMaterialLibrary and the StrengthItemExp model, moves
 * targetStrengthValue, and starts a coroutine that animates the shown experience toward the target
 * by 4 per frame. UpdatePrice charges 50 per pending experience point. UpdateStrength settles the
 * display at the target, applies the model, zeroes the counters and rebuilds the list, which drops
 * exhausted materials.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class StrengthItemExpUI : MonoBehaviour
{
    /// <summary>
    /// Experience added or removed per frame by the animation coroutines.
    /// </summary>
    private const int addSpeed = 4;

    public tk2dSprite headIcon;
    public SpawnStar spawnStar;
    public tk2dUILabel expLabel;
    public tk2dUILabel priceLabel;
    public tk2dUILabel leftStarLabel;
    public tk2dUILabel rightStarLabel;
    public tk2dUIProgressBar progressBar;
    public GridViewItemContainer itemContainer;

    public float moveSpeed = 1f;

    /// <summary>
    /// Value the current animation starts from.
    /// </summary>
    private int strengthValue;
    /// <summary>
    /// Total pending experience from the materials queued since the last Reset.
    /// </summary>
    private int targetStrengthValue;
    private int strengthLevel;

    protected int heroID;
    protected int itemPos;
    protected int priceValue;

    protected BagLibrary bagStrengthMaterialLib = new BagLibrary();
    protected StrengthItemExp strengthItemExp = new StrengthItemExp();
    protected StrengthMaterialLibrary strengthMaterialLibrary = new StrengthMaterialLibrary();

    /// <summary>
    /// Chooses which animation UpdateStrengthInfo runs: counting up or counting down.
    /// </summary>
    private bool isAddStrengthMaterial = true;

    /// <summary>
    /// 增加强化材料
    /// </summary>
    /// <returns></returns>
    public virtual bool OnAddStrengthMaterial(StrengthMaterial _strengthMaterial, int _index)
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return false;
        }

        // Once the model reports full, no more material is accepted.
        if (strengthItemExp.GetStrengthFull())
        {
            return false;
        }

        if (strengthMaterialLibrary.AddMaterial(_strengthMaterial, _index))
        {
            var tempStrengthExtValue = GetStrengthExp(_strengthMaterial);

            // The new animation starts where the last one was heading. For example, with target 40
            // and a material worth 12, the shown values are 40, 44, 48, then it lands on 52.
            strengthValue = targetStrengthValue;
            targetStrengthValue += tempStrengthExtValue;

            if (strengthItemExp.AddStrengthExt(tempStrengthExtValue))
            {
                isAddStrengthMaterial = true;
                UpdateStrengthInfo();

                return true;
            }
        }

        return false;
    }

    public bool OnRemoveStrengthMaterial(StrengthMaterial _strengthMaterial, int _index)
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return false;
        }

        if (strengthMaterialLibrary.RemoveMaterial(_strengthMaterial, _index))
        {
            var tempStrengthExtValue = GetStrengthExp(_strengthMaterial);
            // Mirrors the add path, but the target goes down and the animation counts down.
            strengthValue = targetStrengthValue;
            targetStrengthValue -= tempStrengthExtValue;
            strengthItemExp.RemoveStrengthExt(tempStrengthExtValue);
            isAddStrengthMaterial = false;
            UpdateStrengthInfo();

            return true;
        }

        return false;
    }

    protected void InitStrengthMaterialList()
    {
        strengthMaterialLibrary.SetStrengthMaterialList(GetStrengthMaterialLibrary());
    }

    protected void UpdateStrengthMaterialList()
    {
        // The reset turns current counts into new maximums and removes materials with none left.
        // Indices can shift as a result, so the grid is scrolled back and reloaded from the new
        // list.
        strengthMaterialLibrary.ResetStrengthMaterialList();
        itemContainer.ResetContentContainerOffset();
        itemContainer.SetData(strengthMaterialLibrary.GetStrengthMaterialList());
    }

    private void UpdateStrengthMaterialLibrary()
    {
        itemContainer.SetData(strengthMaterialLibrary.GetStrengthMaterialList());
    }

    protected void UpdateStrength()
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return;
        }

        // Stops any running animation so it cannot overwrite the final value set next.
        StopAllCoroutines();
        // Pushes the full target into the model before the model applies the strengthen.
        UpdateStrengthExt(targetStrengthValue);
        strengthItemExp.UpdateStrength();

        Reset();
        UpdatePrice();
        UpdateStrengthMaterialList();
    }

    protected void Reset()
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return;
        }

        strengthValue = 0;
        targetStrengthValue = 0;
        strengthItemExp.Reset();
        UpdatePrice();
    }

    protected void UpdatePrice()
    {
        if (!priceLabel)
        {
            Debug.LogError("priceLabel value null");
            return;
        }

        // The price is the pending experience times 50, so 12 experience costs 600. It is drawn
        // red when it exceeds the player's money.
        priceValue = strengthItemExp.GetAddStrengthExt() == 0 ? 0 : strengthItemExp.GetAddStrengthExt() * 50;
        var colorValue = priceValue > BagManager.msInst.GetMoneyNum() ? ColorEx.ToTk2dStringStyling(Color.red) : ColorEx.ToTk2dStringStyling(Color.white);
        priceLabel.text = colorValue + priceValue.ToString();
    }

    protected void SetStar(int _star)
    {
        if (!spawnStar)
        {
            Debug.LogError("spawnStar value null");
            return;
        }

        spawnStar.SetStar(_star);
    }

    protected void SetItemInfo(BagItem _bagItem)
    {
        UIUtility.SetHeadSpriteName(headIcon, _bagItem.id);
        InitStrengthMaterialList();
        UpdateStrengthMaterialList();
    }

    protected void UpdateStrengthInfo()
    {
        UpdatePrice();

        // Only one animation runs at a time. A new step restarts it from the new strengthValue.
        StopAllCoroutines();
        if (isAddStrengthMaterial)
        {
            StartCoroutine(PlayAddMaterial());
        }
        else
        {
            StartCoroutine(PlayRemoveMaterial());
        }
    }

    private IEnumerator PlayAddMaterial()
    {
        var tempStrengthValue = strengthValue;

        while (true)
        {
            // Waits one frame before each update, so the first change appears on the next frame.
            yield return null;

            // Stepping by 4 can overshoot, so the display clamps to the target. Going from 40 to
            // 50 shows 40, 44, 48, then 50 instead of 52.
            if (tempStrengthValue >= targetStrengthValue)
            {
                UpdateStrengthExt(targetStrengthValue);
                break;
            }

            UpdateStrengthExt(tempStrengthValue);
            tempStrengthValue += addSpeed;
        }
    }

    private IEnumerator PlayRemoveMaterial()
    {
        var tempStrengthValue = strengthValue;

        while (true)
        {
            yield return null;

            if (tempStrengthValue <= targetStrengthValue)
            {
                UpdateStrengthExt(targetStrengthValue);
                break;
            }

            UpdateStrengthExt(tempStrengthValue);
            tempStrengthValue -= addSpeed;
        }
    }

    protected void UpdateStrengthExt(int _strengthValue = 0)
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return;
        }

        strengthItemExp.UpdateStrengthExt(_strengthValue);
        SetStrengthExp(strengthItemExp.GetStrengthExt(), strengthItemExp.GetTargetStrengthExt());
        SetProgressBar(strengthItemExp.GetStrengthExt(), strengthItemExp.GetTargetStrengthExt());

        // When experience has reached the target for this level, the labels show the previous
        // level and this level instead of this level and the next.
        if (strengthItemExp.GetStrengthExt() < strengthItemExp.GetTargetStrengthExt())
        {
            SetStrengthLevel(strengthItemExp.GetStrengthLevel());
        }
        else
        {
            SetStrengthLevel(strengthItemExp.GetStrengthLevel() - 1);
        }
    }

    private void SetStrengthLevel(int _star)
    {
        if (!leftStarLabel)
        {
            Debug.LogError("leftStarLabel value null");
            return;
        }

        if (!rightStarLabel)
        {
            Debug.LogError("rightStarLabel value null");
            return;
        }

        leftStarLabel.text = _star.ToString();
        // The right label is always one above the left.
        rightStarLabel.text = (_star + 1).ToString();
    }

    private void SetStrengthExp(int _leftExp, int _rigthExp)
    {
        if (!expLabel)
        {
            Debug.LogError("expLabel value null");
            return;
        }

        expLabel.text = (_leftExp.ToString() + "/" + _rigthExp.ToString());
    }

    private void SetProgressBar(int _leftExp, int _rigthExp)
    {
        if (!progressBar)
        {
            Debug.LogError("progressBar value null");
            return;
        }

        // The bar fills as a ratio of current to needed experience. For example, 30/120 gives
        // 0.25.
        progressBar.Value = ((float)_leftExp / (float)_rigthExp);
    }

    public virtual void OnCommitStrengthInfo()
    {
    }

    /// <summary>
    /// Lets cells read their material's current count by the same index they were given.
    /// </summary>
    public StrengthMaterial GetStrengthMaterial(int _index)
    {
        if (null == strengthMaterialLibrary)
        {
            Debug.LogError("strengthMaterialLibrary value null");
            return null;
        }

        return strengthMaterialLibrary.GetStrengthMaterial(_index);
    }

    protected virtual List<BagItem> GetStrengthMaterialLibrary()
    {
        return null;
    }

    /// <summary>
    /// The default of 0 means materials change counts but add no experience unless a subclass
    /// overrides this.
    /// </summary>
    protected virtual int GetStrengthExp(StrengthMaterial _strengthMaterial)
    {
        return 0;
    }

}
