/*
 * Keeps one running total per buff attribute type in a list built in Awake. The islet and dwarf
 * setters add a config value times a count to the entry whose type equals the id, queries return
 * that total or 0, and RemoveAll zeroes every total. msInst refers to the most recently awakened
 * instance.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffAddAttriManager : MonoBehaviour
{

    private static BuffAddAttriManager buffAddAttriManager;
    private List<BuffAddAttriItem> mAddAttriList = new List<BuffAddAttriItem>();

    private void Awake()
    {
        // Creates entries for enum values 1 to 13, then one for AddMoney.
        for(int i = 1; i < 14; i++)
        {
            mAddAttriList.Add(new BuffAddAttriItem((EBuffAttriType)i));
        }
        mAddAttriList.Add(new BuffAddAttriItem(EBuffAttriType.AddMoney));
        buffAddAttriManager = this;
    }

    public static BuffAddAttriManager msInst
    {
        get
        {
            return buffAddAttriManager;
        }
    }

    public void SetIsletBuffAttri(int _id,int _num = 1)
    {
        for(int i = 0; i < mAddAttriList.Count; i++)
        {
            if (mAddAttriList[i].CheckType((EBuffAttriType)_id))
            {
                // The id serves both as attribute type and as config key; an id matching no entry
                // adds nothing. A config value of 0.05 with _num 3 adds 0.15.
                mAddAttriList[i].Value += ConfigMgr.Instance.IsletBuff.configs[_id].value * _num;
                break;
            }
        }
    }

    public void SetDwarfBuffAttri(int _id, int _num = 1)
    {
        for(int i = 0; i < mAddAttriList.Count; i++)
        {
            if (mAddAttriList[i].CheckType((EBuffAttriType)_id))
            {
                mAddAttriList[i].Value += ConfigMgr.Instance.DwarfBuffs.configs[_id].value * _num;
                break;
            }
        }
    }

    public float GetBuffAddAttriValue(EBuffAttriType _type)
    {
        for(int i = 0; i < mAddAttriList.Count; i++)
        {
            if (mAddAttriList[i].CheckType(_type))
                return mAddAttriList[i].Value;
        }
        // A type with no entry reads as 0.
        return 0f;
    }

    public void RemoveAll()
    {
        if(null == mAddAttriList)
        {
            Debug.LogError("mAddAttriList value null");
            return;
        }

        for(int i = 0; i < mAddAttriList.Count; i++)
        {
            mAddAttriList[i].Value = 0;
        }
    }

    public List<BuffAddAttriItem> GetBuffAddAttriList()
    {
        // Returns the live list, so a caller's changes alter the stored totals.
        return mAddAttriList;
    }
}
