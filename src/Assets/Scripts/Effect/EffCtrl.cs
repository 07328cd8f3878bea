/*
 * Plays a timed sequence of objects each time this component is enabled, in the editor as well as
 * in play mode. All of Objs are hidden first. Then entry i of delayTime shows Objs[i] after that
 * many seconds and hides it one second later.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EffCtrl : MonoBehaviour {

    public GameObject[] Objs;
    public float[] delayTime;

	void OnEnable () {
        foreach(GameObject o in Objs)
        {
            o.SetActive(false);
        }
        for(int i = 0; i < delayTime.Length; i ++)
        {
            // Handlers are looked up by name, so index i runs Invoke{i} and InvokeFalse{i}. For
            // example, delayTime[2]=0.5 shows Objs[2] at 0.5s and hides it at 1.5s.
            Invoke("Invoke" + i, delayTime[i]);
            Invoke("InvokeFalse" + i, delayTime[i]+1f);
        }
        
    }
	
    void Invoke0()
    {
        Objs[0].SetActive(true);
    }
    void Invoke1()
    {
        Objs[1].SetActive(true);
    }
    void Invoke2()
    {
        Objs[2].SetActive(true);
    }
    void Invoke3()
    {
        Objs[3].SetActive(true); ;
    }
    void Invoke4()
    {
        Objs[4].SetActive(true);
    }

    void InvokeFalse0()
    {
        Objs[0].SetActive(false);
    }
    void InvokeFalse1()
    {
        Objs[1].SetActive(false);
    }
    void InvokeFalse2()
    {
        Objs[2].SetActive(false);
    }
    void InvokeFalse3()
    {
        Objs[3].SetActive(false); ;
    }
    void InvokeFalse4()
    {
        Objs[4].SetActive(false);
    }
}
