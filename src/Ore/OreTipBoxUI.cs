/*
 * Shows a short floating tip for gathered ore. SetTipInfo places the box over a cave column, fills
 * in the money and an optional crit sprite, and starts StartMove. StartMove fades and moves the
 * box each frame and hides it when done. SetAlpha applies one alpha value to the tip sprites, the
 * number sprite and the label.
 */
using UnityEngine;
using System.Collections;

public class OreTipBoxUI : MonoBehaviour {
    public float initY, targetY, moneyInitX, moneyTargetX;
    public float[] targetX;
    public float speed;

    public float initA = 1f;
    public float targetA = 0.4f;

    public tk2dUILabel moneyLabel;
    public tk2dSprite[] tipSprite;
    public tk2dSprite numberSprite;
    public Transform moneyTrans;
    public GameObject critObj;

    /// <summary>
    /// _index selects the X position from targetX, so it must be within that array. OreUI passes
    /// the library's 0-based cave index.
    /// </summary>
    public void SetTipInfo(int _index, int _money, int _crit)
    {
        transform.localPosition = new Vector3(targetX[_index], initY, transform.localPosition.z);

        SetAlpha(1f);

        moneyLabel.text = _money.ToString();

        // Crit values of 1 or less hide the crit marker and leave the money at moneyInitX. Higher
        // values show the marker and shift the money to moneyTargetX.
        if (_crit > 1)
        {
            critObj.SetActive(true);
            numberSprite.SetSprite(GetCrit(_crit));

            moneyTrans.localPosition = new Vector3(moneyTargetX, moneyTrans.localPosition.y, moneyTrans.localPosition.z);
        }
        else
        {
            critObj.SetActive(false);

            moneyTrans.localPosition = new Vector3(moneyInitX, moneyTrans.localPosition.y, moneyTrans.localPosition.z);
        }

        // The object is activated before the coroutine starts, because Unity cannot start
        // coroutines on an inactive object. Stopping running coroutines first makes a new gather
        // restart the animation instead of two animations competing.
        gameObject.SetActive(true);

        StopAllCoroutines();
        StartCoroutine(StartMove());
    }

    IEnumerator StartMove()
    {
        float tempTime = 0f;

        while(true)
        {
            yield return null;

            // tempTime rises from 0 to 1 at speed units per second, so the animation lasts 1/speed
            // seconds (speed 2 gives 0.5 s). Lerp clamps its input, so the last frame lands
            // exactly on the targets.
            tempTime += Time.deltaTime * speed;

            SetAlpha(Mathf.Lerp(initA, targetA, tempTime));

            transform.localPosition = new Vector3(transform.localPosition.x, Mathf.Lerp(initY, targetY, tempTime), transform.localPosition.z);

            if (tempTime >= 1f)
            {
                gameObject.SetActive(false);
                yield break;
            }
        }

    }

    void SetAlpha(float _value)
    {
        if (tipSprite != null)
        {
            for (int i = 0; i < tipSprite.Length; i++)
            {
                tipSprite[i].color = new Color(tipSprite[i].color.r, tipSprite[i].color.g, tipSprite[i].color.b, _value);
            }
        }

        if (null != numberSprite)
        {
            numberSprite.color = new Color(numberSprite.color.r, numberSprite.color.g, numberSprite.color.b, _value);
        }

        if (null != moneyLabel)
        {
            moneyLabel.color = new Color(moneyLabel.color.r, moneyLabel.color.g, moneyLabel.color.b, _value);
        }
    }

    /// <summary>
    /// Crit values 3 and 4 have their own sprites; any other value, including 2, uses word_2.
    /// </summary>
    string GetCrit(int _crit)
    {
        if (_crit == 3)
        {
            return "word_3";
        }
        else if (_crit == 4)
        {
            return "word_4";
        }
        else
        {
            return "word_2";
        }
    }
}
