/*
 * Spins the object about its local z axis, one step of -18/timeSpan degrees per 0.05 s, so a full
 * turn takes timeSpan seconds.
 */
using UnityEngine;

public class TweenRotation : MonoBehaviour
{
    public Vector3 from;
    public Vector3 to;
    public  float timeSpan = 2.0f;

    private Transform mTrans;
    private float fLeftTime = 0f;

    void OnEnable()
    {
        fLeftTime = 0f;
    }

    void RotateTran()
    {

    }

    void Update()
    {
        fLeftTime += Time.deltaTime;
        // At most one step per frame; leftover time carries over.
        if (fLeftTime>0.05f)
        {
            fLeftTime -= 0.05f;
            transform.Rotate(new Vector3(0f, 0f, -18f / timeSpan));
        }
    }
}
