/*
 * Hides its own GameObject when btnClose is called.
 */
using UnityEngine;

public class HelpUi : MonoBehaviour {
    public void btnClose() {
        this.gameObject.SetActive(false);
    }
}
