/*
 * Shows one ore cave cell. SetData reads a cave record and its quality config, then shows either
 * the locked panel (quality, output and duration text) or the unlocked panel (ore gathered so far,
 * hourly rate, remaining time). While production is still running, two coroutines keep the labels
 * live: one updates the countdown every second and switches to the finished state at the end, and
 * the other adds one minute's output to the shown total every sixty seconds. The button handlers
 * pass this cell's index to oreUI. Both coroutines read caves, productValue and oreMoney, so
 * SetData must fill those first.
 */
using UnityEngine;
using System.Collections;

public class OreCellUI : BaseItem {
    public GameObject unlockObject, notUnlockObject, finSpawnObj, updateSpawnObj;
    public tk2dUILabel spawnLabel, efficiencyLabel, timeLabel;
    public tk2dSprite oreQualitySprite;
    public OreUI oreUI;

    int oreIndex, oreMoney;
    float productValue;
    Ore.Get.Caves caves;
    OreOreConfig oreOreConfig;

    public override void SetData(object data, int _oreIndex)
    {
        oreIndex = _oreIndex;

        caves = (Ore.Get.Caves)data;

        if (null == oreQualitySprite)
        {
            Debug.LogError("oreQualitySprite value null");
            return;
        }

        // The quality badge is hidden by default and shown only when a config exists and quality
        // is above 2: quality 3 uses Main_400 and any higher quality uses Main_401.
        oreQualitySprite.gameObject.SetActive(false);

        if (ConfigMgr.Instance.OreOre.configs.ContainsKey(caves.quality))
        {
            oreOreConfig = (OreOreConfig)ConfigMgr.Instance.OreOre.configs[caves.quality];
            if (caves.quality > 2) {
                oreQualitySprite.gameObject.SetActive(true);
                oreQualitySprite.SetSprite(caves.quality == 3 ? "Main_400" : "Main_401");
            }
        }
        
        // A reused cell would otherwise keep ticking the previous cave's timers alongside the new
        // ones.
        StopAllCoroutines();

        // A zero product or update value means the cave is not unlocked yet.
        if (caves.product == 0 || caves.update == 0)
        {
            //No Unlock Status
            NotUnlockOre(Utility.GetFormatString(GetOreQuality(caves.quality)), Utility.GetFormatString(GetOreProductNumber(caves.quality)), Utility.GetFormatString(300076, oreOreConfig.time/3600));
        }
        else
        {
            string timeStr = string.Empty;
            int current_time = (int)RoleManager.msInst.current_time;

            // productValue is ore per second, and the hourly rate is this times 3600. For example,
            // output 0.01, force 2 and based 0.03 give 0.05 per second, or 180 per hour.
            productValue = (oreOreConfig.output * caves.force + oreOreConfig.based);

            // Seconds produced so far. Once finished, this is the whole span fin - update;
            // otherwise it is now - update. For example, update 1000, fin 4600 and now 2000 give
            // 1000 seconds, which at 0.05 per second adds 50 to caves.money.
            int tempTime = (caves.update >= caves.fin || current_time >= caves.fin) ? (caves.fin - caves.update) : (current_time - caves.update);

            oreMoney = Mathf.Abs((caves.money + Mathf.RoundToInt(productValue * tempTime)));

            SetSpawnState(RoleManager.msInst.current_time >= caves.fin);

            if (RoleManager.msInst.current_time < caves.fin)
            {
                // fin - update - elapsed, which is the seconds left until fin.
                timeStr = Utility.getStringFromSpanTime(caves.fin - caves.update - tempTime);

                StartCoroutine(YieldUpdateOreTime());
                StartCoroutine(YieldUpdateOreMoney());
            }

            //Unlock Status
            string spawnValue = oreMoney.ToString();
            //                                                                                                     Ore per hour
            string efficiencyValue = Utility.GetFormatString(300075, Mathf.RoundToInt(productValue * 3600));

            UnlockOre(spawnValue, efficiencyValue, timeStr);
        }
    }

    IEnumerator YieldUpdateOreTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(1f);

            // At or past fin, the countdown is cleared, the finished state is shown and the loop
            // ends.
            if ((int)RoleManager.msInst.current_time >= caves.fin)
            {
                SetTimeLabel(string.Empty);
                SetSpawnState(true);
                yield break;
            }
            
            string tempTime = Utility.getStringFromSpanTime(caves.fin - caves.update - ((int)(RoleManager.msInst.current_time - caves.update)));
            SetTimeLabel(tempTime);
        }
    }

    IEnumerator YieldUpdateOreMoney()
    {
        int tempTime = 60; //one minute

        SetSpawnLabel(oreMoney.ToString());

        while (true)
        {
            yield return new WaitForSeconds(tempTime);

            // When the next interval would reach fin, one last amount is added, based on fin minus
            // the current time plus the interval, and the loop stops.
            if (RoleManager.msInst.current_time + tempTime >= caves.fin)
            {
                oreMoney += Mathf.RoundToInt((productValue * (caves.fin - RoleManager.msInst.current_time + tempTime)));
                SetSpawnLabel(oreMoney.ToString());

                yield break;
            }

            oreMoney += Mathf.RoundToInt((productValue * tempTime));
            SetSpawnLabel(oreMoney.ToString());
        }
    }

    void OnCommitProduct()
    {
        // Unity's object test also treats a destroyed OreUI as missing.
        if (!oreUI)
        {
            Debug.LogError("oreUI value null");
            return;
        }

        oreUI.SetOreProduce(oreIndex);
    }

    void OnCommitGather()
    {
        if (!oreUI)
        {
            Debug.LogError("oreUI value null");
            return;
        }

        oreUI.SetOreGather(oreIndex);
    }

    void UnlockOre(string _spawnValue, string _efficencyValue, string _timeValue)
    {
        unlockObject.SetActive(true);
        notUnlockObject.SetActive(false);

        // Only the bracketed hex prefix differs from NotUnlockOre's spawn text.
        SetSpawnLabel("[FFFFFF]" + _spawnValue);
        SetEfficiencyLabel(_efficencyValue);
        SetTimeLabel(_timeValue);
    }

    void NotUnlockOre(string _spawnValue, string _efficencyValue, string _timeValue)
    {
        unlockObject.SetActive(false);
        notUnlockObject.SetActive(true);

        SetSpawnLabel("[FBC912]" + _spawnValue);
        SetEfficiencyLabel(_efficencyValue);
        SetTimeLabel(_timeValue);
    }

    void SetSpawnLabel(string _value)
    {
        if (!spawnLabel)
        {
            Debug.LogError("spawnLabel value null");
            return;
        }
        spawnLabel.text = _value;
    }

    void SetEfficiencyLabel(string _value)
    {
        if (!efficiencyLabel)
        {
            Debug.LogError("efficiencyLabel value null");
            return;
        }
        efficiencyLabel.text = _value;
    }

    void SetTimeLabel(string _value)
    {
        if (!timeLabel)
        {
            Debug.LogError("timeLabel value null");
            return;
        }
        timeLabel.text = _value;
    }

    void SetSpawnState(bool _isFin)
    {
        // Exactly one of the two spawn objects is active at a time.
        finSpawnObj.SetActive(_isFin);
        updateSpawnObj.SetActive(!_isFin);
    }

    /// <summary>
    /// Qualities 2, 3 and 4 map to their own text keys, and any other value falls back to 300071.
    /// </summary>
    int GetOreQuality(int _oreType)
    {
        if (_oreType == 2)
        {
            return 300072;
        }
        else if (_oreType == 3)
        {
            return 300073;
        }
        else if (_oreType == 4)
        {
            return 300074;
        }
        else
        {
            return 300071;
        }
    }

    /// <summary>
    /// Same mapping as GetOreQuality, for the output text keys, with 300077 as the fallback.
    /// </summary>
    int GetOreProductNumber(int _oreType)
    {
        if (_oreType == 2)
        {
            return 300078;
        }
        else if (_oreType == 3)
        {
            return 300079;
        }
        else if (_oreType == 4)
        {
            return 300080;
        }
        else
        {
            return 300077;
        }
    }
}
