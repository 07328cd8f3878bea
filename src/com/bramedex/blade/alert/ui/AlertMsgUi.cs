/*
 * Shows a timed text message: each background sprite is sized to the text height plus 43, and the
 * message hides after 2 seconds and then calls callback.
 */
using UnityEngine;

public class AlertMsgUi : MonoBehaviour {

	public tk2dUILabel txtMesh;
	public tk2dSlicedSprite[] backSprites;
	public tk2dUIItem btnConfirm;

	public void Show( string content ){
		gameObject.SetActive(true);
		
		txtMesh.text = Utility.changeEnterString(content);
		
		//计算聊天框尺寸
		Vector2 textSize = txtMesh.getTextSize(Utility.changeEnterString(content));
		foreach( tk2dSlicedSprite sprite in backSprites){
			sprite.dimensions = new Vector3( sprite.dimensions.x, textSize.y + 43, 0 );
		}

		// Cancelling first restarts the 2-second timer when a new message arrives while one is
		// showing.
		CancelInvoke("Hide");
		Invoke("Hide",2);
	}
	
	private void Hide(){
		gameObject.SetActive(false);
		if(callback!=null){
			callback();
		}
	}
	
	public delegate void AlertMsgUiCallback();
    public AlertMsgUiCallback callback;
}
