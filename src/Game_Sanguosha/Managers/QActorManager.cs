/*
 * Holds an actor's stats as public float fields with no methods; each starts at zero until other
 * code assigns it.
 */
using UnityEngine;

public class QActorInfo{
    //静态数据
    public float mfHp;
    public float mfPHurt;
    public float mfMHurt;
    public float mfPD;
    public float mfMD;

    //几率
    public float mfCrit;
    public float mfDodge;
    public float mfDBDodge;
    public float mfBCure;
    public float mfPHit;
    public float mfMHit;

    //--------------------------
    public float mfSt;
    public float mfFp;
    public float mfIp;

    public float mfMpMax;
}
