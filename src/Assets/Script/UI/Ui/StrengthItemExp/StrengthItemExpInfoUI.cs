/*
 * One material cell in the strengthen panel. A tap adds or removes one unit through the owning
 * StrengthItemExpUI, and press-and-hold repeats the step. SetData stores the material and its list
 * index, and the owner acts by that index. The count label is read back from the owner's library
 * by index, not from the stored object. During a hold, the coroutine waits 0.5 s, then raises a
 * flag and applies one step every 0.1 s. It stops when the mouse button is released, the pointer
 * drifts, or the owner refuses a step.
 */
using System.Collections;
using UnityEngine;

public class StrengthItemExpInfoUI : BaseItem
{
    public tk2dSprite iconSprite;
    public tk2dUILabel itemNumberlabel;
    public GameObject removeStrengthObject;
    public StrengthItemExpUI strengthItemExp;
    public tk2dUIItem uiItem;

    private int strengthMaterialIndex;
    private StrengthMaterial strengthMaterial;

    private bool isYieldAddStrength;
    private bool isYieldRemoveStrength;

    public override void SetData(object data, int index)
    {
        strengthMaterial = (StrengthMaterial)data;
        strengthMaterialIndex = index;

        UpdateItemNumber();
        UIUtility.SetHeadSpriteName(iconSprite, (uint)strengthMaterial.GetItemID());
    }

    private void OnAddStrength()
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return;
        }

        // While a hold repeat is running, taps are ignored, so the hold does not get an extra
        // step.
        if (true == isYieldAddStrength)
        {
            return;
        }

        strengthItemExp.OnAddStrengthMaterial(strengthMaterial, strengthMaterialIndex);
        UpdateItemNumber();
    }

    private void OnRemoveStrength()
    {
        if (null == strengthItemExp)
        {
            Debug.LogError("strengthItemExp value null");
            return;
        }

        if (true == isYieldRemoveStrength)
        {
            return;
        }

        strengthItemExp.OnRemoveStrengthMaterial(strengthMaterial, strengthMaterialIndex);
        UpdateItemNumber();
    }

    private void OnYieldAddStrength()
    {
        StartCoroutine(YieldAddStrength());
    }

    private void OnYieldRemoveStrength()
    {
        StartCoroutine(YieldRemoveStrength());
    }

    private IEnumerator YieldAddStrength()
    {
        yield return new WaitForSeconds(0.5f);

        isYieldAddStrength = true;
        var tempMousePosition = Input.mousePosition;

        // Input.mousePosition is in screen pixels, so moving the pointer 15 pixels or more ends
        // the repeat. This lets a drag on the scrolling list stop it.
        while (Input.GetMouseButton(0) && Vector3.Distance(tempMousePosition, Input.mousePosition) < 15f)
        {
            yield return new WaitForSeconds(0.1f);

            if (strengthItemExp.OnAddStrengthMaterial(strengthMaterial, strengthMaterialIndex))
            {
                UpdateItemNumber();
            }
            else
            {
                // The owner refused the step (the material ran out, or strengthening is full), so
                // the repeat stops.
                break;
            }
        }

        // The flag is cleared however the loop ends, including through break.
        isYieldAddStrength = false;
    }

    private IEnumerator YieldRemoveStrength()
    {
        yield return new WaitForSeconds(0.5f);

        isYieldRemoveStrength = true;
        var tempMousePosition = Input.mousePosition;

        while (Input.GetMouseButton(0) && Vector3.Distance(tempMousePosition, Input.mousePosition) < 15f)
        {
            yield return new WaitForSeconds(0.1f);

            if (strengthItemExp.OnRemoveStrengthMaterial(strengthMaterial, strengthMaterialIndex))
            {
                UpdateItemNumber();
            }
            else
            {
                break;
            }
        }

        isYieldRemoveStrength = false;
    }

    private void UpdateItemNumber()
    {
        if (!itemNumberlabel)
        {
            Debug.LogError("label value null");
            return;
        }

        // The count comes from the owner's library by index, so the label matches the material the
        // owner actually changed.
        var tempStrengthMaterial = strengthItemExp.GetStrengthMaterial(strengthMaterialIndex);
        if (null == tempStrengthMaterial)
        {
            Debug.LogError("tempStrengthMaterial value null");
            return;
        }

        int itemNumber = tempStrengthMaterial.GetItemNum();
        int maxItemNumber = tempStrengthMaterial.GetMaxItemNum();

        // The remove control shows only when some units are in use. For example, 3/5 shows it and
        // 5/5 hides it.
        removeStrengthObject.SetActive(itemNumber < maxItemNumber);
        itemNumberlabel.text = (itemNumber + "/" + maxItemNumber);
    }
}
