/*
 * Central switch that starts or stops effects on every MainEffectController below this object,
 * including inactive ones, because GetComponentsInChildren is passed true. msInst is set in Awake,
 * so callers rely on Awake having run first.
 */
using UnityEngine;

public class MainEffectManager : MonoBehaviour {
    public static MainEffectManager msInst = null;

    void Awake() {
        msInst = this;
    }

    public void StartAllControllerEffect() {
        MainEffectController[] controllers = this.GetComponentsInChildren<MainEffectController>(true);
        foreach (MainEffectController controller in controllers) {
            controller.StartAllEffect();
        }
    }

    public void StopAllControllerEffect() {
        MainEffectController[] controllers = this.GetComponentsInChildren<MainEffectController>(true);
        foreach (MainEffectController controller in controllers) {
            controller.StopAllEffect();
        }
    }
}
