/*
 * At start, points this object's tk2dCameraAnchor at the UI camera that tk2dUIManager returns for
 * it, when a manager exists.
 */
using UnityEngine;

public class AnchorCameraAttach : MonoBehaviour 
{
	void Start()
	{
		if( tk2dUIManager.Instance != null )
		{
			Camera uiCamera = tk2dUIManager.Instance.GetUICameraForControl(gameObject);
			GetComponent<tk2dCameraAnchor>().AnchorCamera = uiCamera;
		}
	}
}
