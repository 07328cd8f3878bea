/*
 * Holds one skill reference and an identity value; Dispose releases the reference.
 */
using UnityEngine;

public class DidSkillCache
{
    public ISkill mpSkill;
    public uint mnIdentity = (uint)1;

    public DidSkillCache()
    {
    }

    public void Dispose()
    {
        mpSkill = null;
    }
};
