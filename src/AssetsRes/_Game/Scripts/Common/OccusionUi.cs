/*
 * Hides a UI object by moving it to (0, 0, -1000) and shows it by restoring the position captured
 * on first use, from Awake or Show. IsShow reports hidden only when z is exactly -1000.
 */
using UnityEngine;

public class OccusionUi : MonoBehaviour {


    private Vector3 vOrign;

    private bool isOrign = false;

    void Awake() {
        if (!this.isOrign) {
            this.vOrign = this.transform.position;
            this.isOrign = true;
        }
    }

    // UI 是否是显示状态.
    public bool IsShow {
        get {
            return !(this.transform.position.z == -1000.0f);
        }
    }

    public void Show(bool isShow) {
        if (!this.isOrign) {
            this.vOrign = this.transform.position;
            this.isOrign = true;
        }
        if (isShow) {
            this.transform.position = this.vOrign;
        } else {
            this.transform.position = new Vector3(0f, 0f, -1000.0f);
        }
    }
}
