/*
 * Makes decorations follow the vertical movement of centerMoveObj: each frame a change in its
 * local y since the last frame moves the left strip and the right strip in opposite directions and
 * turns the rotate sets in opposite directions.
 */
using UnityEngine;

public class DwarfEffectUI : MonoBehaviour
{
	public float cellHeight = 34;

	public Transform centerMoveObj;
	public Transform[] leftMoveAnim;
	public Transform[] rightMoveAnim;

	public Transform[] leftRotateAnim;
	public Transform[] rightRotateAnim;

	private float upTargetY = 0;

	private Vector3 mousePosition;

	public float rotateSpeed = 5f;

	void Awake()
	{
		// Wrap span: for example 4 left items × 34 gives 136.
		upTargetY = leftMoveAnim.Length * cellHeight;

		mousePosition = centerMoveObj.localPosition;
	}
	
	void Update()
	{
		if(mousePosition != centerMoveObj.localPosition) {
			// The first move away from a recorded y of 0 plays nothing, but the position is still
			// recorded.
			if(mousePosition.y != 0) {
				PlayEffect(mousePosition.y - centerMoveObj.localPosition.y);
			}
			mousePosition = centerMoveObj.localPosition;
		}
	}

	/// <summary>
	/// Example: y falls 100→90, so _animValue is 10. Left items move down 10, and one at 5 reaches
	/// -5 and wraps to 131. Right items move up 10. With rotateSpeed 5, left items turn +50° and
	/// right items -50°.
	/// </summary>
	private void PlayEffect(float _animValue) {
		for(int i = 0; i < leftMoveAnim.Length; i++) {
			leftMoveAnim[i].localPosition -= Vector3.up * _animValue;
			if(leftMoveAnim[i].localPosition.y < 0) {
				leftMoveAnim[i].localPosition += Vector3.up * upTargetY;
			}else if(leftMoveAnim[i].localPosition.y > upTargetY) {
				leftMoveAnim[i].localPosition -= Vector3.up * upTargetY;
			}
		}

		for(int i = 0; i < rightMoveAnim.Length; i++) {
			rightMoveAnim[i].localPosition += Vector3.up * _animValue;
			if(rightMoveAnim[i].localPosition.y < 0) {
				rightMoveAnim[i].localPosition += Vector3.up * upTargetY;
			}else if(rightMoveAnim[i].localPosition.y > upTargetY) {
				rightMoveAnim[i].localPosition -= Vector3.up * upTargetY;
			}
		}

		for(int i = 0; i < leftRotateAnim.Length; i++) {
			leftRotateAnim[i].localEulerAngles += Vector3.forward * (_animValue * rotateSpeed);
		}

		for(int i = 0; i < rightRotateAnim.Length; i++) {
			rightRotateAnim[i].localEulerAngles += Vector3.forward * -(_animValue * rotateSpeed);
		}
	}
}
