/*
 * Destroys its own GameObject mfLife seconds after Start, calling endDelegate first if one is set.
 */
using UnityEngine;

public delegate void DestructEndDelegate(Destruct dt);

public class Destruct : MonoBehaviour {
    public float mfLife = 1;

    public DestructEndDelegate endDelegate = null;
	void Start () {
	    // The timer is tied to the method name as a string, so renaming _Destruct stops it.
	    Invoke("_Destruct", mfLife);
	}

    private void _Destruct()
    {
        if (endDelegate != null)
        {
            endDelegate(this);
        }
        Destroy(this.gameObject);
    }
}
