/*
 * Loading-screen panel that shows a random tip each time it is enabled and moves an effect along
 * with the progress bar.
 */
using UnityEngine;

public class LoadingSceneUi : MonoBehaviour
{
    public tk2dUIProgressBar progressBar;
    public tk2dUILabel txtObj;
    public GameObject effObj;

    public float effLength = 428.0f;

    void Start()
    {
    }

    void OnEnable()
    {
        txtObj.text = ConfigMgr.Instance.TipsTips.configs[Random.Range(0, ConfigMgr.Instance.TipsTips.configs.Count) + 1].desc;
    }

    public void Show()
    {
    }

    public void SetValue(float fPer)
    {
        progressBar.Value = fPer;
        // The effect sits at effLength times the fraction: 0.5 with 428 puts it at x = 214.
        effObj.transform.localPosition = new Vector3(effLength * fPer, 0, 0);
    }
}
