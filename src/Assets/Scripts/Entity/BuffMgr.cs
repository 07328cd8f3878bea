/*
 * Creates and owns battle buffs. Each GetBuffPtr call builds a new Buff and records it.
 * RemoveBuffs disposes every recorded buff, and it runs when the component is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

// 战斗中buff的创建与回收；每次取用都是新的buff(其BuffDB会按用途被改写)
public class BuffMgr : MonoBehaviour
{
    public static BuffMgr msInst = null;
    private List<Buff> mBuffs;

    void Awake()
    {
        msInst = this;
        mBuffs = new List<Buff>();
    }

    void OnDisable()
    {
        RemoveBuffs();
    }

    void OnDestroy()
    {
        mBuffs = null;
        msInst = null;
    }

    public Buff GetBuffPtr(int buffid)
    {
        // No pooling: asking twice for the same id gives two separate Buff objects.
        Buff buff = new Buff(buffid);
        mBuffs.Add(buff);
        return buff;
    }

    public void RemoveBuffs()
    {
        for (int i = 0; i < mBuffs.Count; i++)
        {
            mBuffs[i].Dispose();
        }
        mBuffs.Clear();
    }
}
