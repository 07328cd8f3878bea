/*
 * Manages the buff list of one actor. AddBuff keeps at most one buff per skill id and buff id
 * pair: a matching old buff is removed and exited before the new one enters, with this owner as
 * its target. UpdateBuff drops buffs in BS_End, without calling Exit, and updates the rest. The
 * display and effect queries look only at BS_Busy buffs. After Dispose both lists are null, so
 * only Clear and Dispose can still run without a null reference.
 */
using System.Collections.Generic;

public class ABuff
{
    /// <summary>
    /// buff的拥有者
    /// </summary>
    private Actor mpOwner = null;

    private List<Buff> mBuffs = null;
    /// <summary>
    /// mCaches is one reusable list that FetchBuffPtrs returns; each call overwrites what the
    /// previous caller received.
    /// </summary>
    private List<Buff> mCaches = null;

    /// <summary>
    /// 构造
    /// </summary>
	/// <param name="owner">buff拥有者</param>
    public ABuff(Actor owner)
    {
        mpOwner = owner;
        mBuffs = new List<Buff>();
        mCaches = new List<Buff>();
    }

    /// <summary>
    /// 退出某个buff
    /// </summary>
	/// <param name="buff">目标buff</param>
    public void ExitBuff(Buff buff)
    {
        Buff target = null;
        // Matching is by reference, and only the first match is removed. Exit is called after
        // removal, and a buff not in the list is ignored.
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            if( mBuffs[i] == buff )
            {
                target = mBuffs[i];
                mBuffs.RemoveAt( i );
                break;
            }
        }
        if( target != null )
        {
            target.Exit();
        }
    }

    /// <summary>
    /// 添加buff
    /// </summary>
	/// <param name="attacker">攻击者</param>
	/// <param name="proper">攻击值</param>
	/// <param name="buff">添加buff</param>
    public void AddBuff(Actor attacker, Property proper, Buff buff)
    {
        Buff target = null;
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            // 相同的技能与buffid的可以销毁
            if( mBuffs[i].GetSkillid() == buff.GetSkillid() && mBuffs[i].GetBuffid() == buff.GetBuffid() )
            {
                target = mBuffs[i];
                mBuffs.RemoveAt( i );
                break;
            }
        }
        if( target != null )
        {
            target.Exit();
        }
        // The old buff has already exited here, so the new one enters afterward and is appended at
        // the end of the list.
        buff.Enter( attacker, proper, mpOwner );
        mBuffs.Add( buff );
    }

    /// <summary>
    /// 每帧刷新
    /// </summary>
	/// <param name="elapsed">从上一帧到此帧的间隔时长</param>
    public void UpdateBuff(float elapsed)
    {
        int iIndex = 0;
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            iIndex = i;
            // On removal, i is set back one, and the ++i revisits the same index so the element
            // shifted down is not skipped. For example, with [A, B] and A ended: A is removed, i
            // goes to -1 then 0, and B is updated.
            if( mBuffs[i].GetBuffState() == BuffState.BS_End )
            {
                mBuffs.RemoveAt( i );
                i = iIndex - 1;
                continue;
            }
            // A buff that reaches BS_End during its Update stays in the list until the next
            // UpdateBuff call.
            mBuffs[i].Update( elapsed );
        }
    }

    /// <summary>
    /// 检测是否有指定特效的buff正在进行着
    /// </summary>
    /// <param name="display">特效编号</param>
	/// <return>true:存在</return>
    public bool CheckBuffDisplay(int display)
    {
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            if( mBuffs[i].GetBuffState() == BuffState.BS_Busy && mBuffs[i].GetBuffDisplay() == display )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 检测是否有指定效果类型的buff正在进行着
    /// </summary>
    /// <param name="flag">buff效果类型</param>
	/// <return>true:存在</return>
    public bool CheckBuffEffect(_BEFlag flag)
    {
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            if( mBuffs[i].GetBuffState() == BuffState.BS_Busy && mBuffs[i].GetBuffEffectFlag() == flag)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 获取指定效果类型的buff
    /// </summary>
    /// <param name="flag">buff效果类型</param>
	/// <return>buff列表</return>
    public List<Buff> FetchBuffPtrs(_BEFlag flag)
    {
        // The returned list is the shared mCaches, so callers must copy it if they keep it past
        // the next call.
        mCaches.Clear();
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            if( mBuffs[i].GetBuffState() == BuffState.BS_Busy && mBuffs[i].GetBuffEffectFlag() == flag )
            {
                mCaches.Add( mBuffs[i] );
            }
        }
        return mCaches;
    }

    /// <summary>
    /// 获取指定技能与buffid的buff
    /// </summary>
    /// <param name="skillid">技能id</param>
    /// <param name="buffid">buffid</param>
	/// <return>buff，不存在时为null</return>
    public Buff FetchBuffPtr( int skillid, int buffid )
    {
        for( int i = 0; i < mBuffs.Count; ++i )
        {
            if( mBuffs[i].GetSkillid() == skillid && mBuffs[i].GetBuffid() == buffid )
            {
                return mBuffs[i];
            }
        }
        return null;
    }

    /// <summary>
    /// 清除
    /// </summary>
    public void Clear()
    {
        if (mBuffs != null)
        {
            for (int i = 0; i < mBuffs.Count; ++i)
            {
                // Clear aborts each buff and empties the list but keeps both lists usable, unlike
                // Dispose.
                mBuffs[i].Abort();
            }
            mBuffs.Clear();
        }
    }

    /// <summary>
    /// 释放内存
    /// </summary>
    public void Dispose()
    {
        if (mCaches != null)
        {
            mCaches.Clear();
            mCaches = null;
        }
        if ( mBuffs != null )
        {
            for( int i = 0; i < mBuffs.Count; ++i )
            {
                mBuffs[i].Dispose();
            }
            mBuffs.Clear();
            // Disposed buffs are released without Exit or Abort, and the null lists make later
            // Add, Update and query calls fail.
            mBuffs = null;
        }
    }
}
