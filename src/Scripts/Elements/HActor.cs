/*
 * MActor reports its resource id as its ID, and HActor takes an MActor's resource path and a
 * uniform scale.
 */
using UnityEngine;

// 怪物角色
public class MActor : Actor
{
    public int GetID()
    {
        return GetResId();
    }
}

// 英雄角色: 可被变身成怪物的样子
public class HActor : Actor
{
    public void Transform(MActor target, float scale)
    {
        SetResPath(target.GetProperty().msResPath);
        transform.localScale = Vector3.one * scale;
    }
}
