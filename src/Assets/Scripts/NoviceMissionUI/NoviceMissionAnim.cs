/*
 * Slides this object vertically in local space. Play lerps down to bottomHeight, fires
 * MoveButtomEnd, snaps to topHeight and then lerps back to the centre (y = 0). PlayToBottom and
 * PlayToCenter each run a single leg. Each of these starts by stopping running coroutines, so a
 * new call cancels any motion in progress.
 */
using UnityEngine;
using System.Collections;

public class NoviceMissionAnim : MonoBehaviour
{
    public int topHeight = 0;
	public int bottomHeight = 0;
	public GameCallBack MoveButtomEnd = null;

	private bool isContinueToCenter = false;
	public float speed = 1;

	void OnEnable()
	{
		// Each enable restarts at the centre.
		transform.localPosition = Vector3.zero;
	}

	public void Play()
	{
		isContinueToCenter = true;
		PlayToBottom();
	}

	public void PlayToBottom()
	{
		StopAllCoroutines();
		StartCoroutine(YieldToButtom());
	}

	public void PlayToCenter()
	{
		StopAllCoroutines();
		StartCoroutine(YieldToCenter());
	}

	private IEnumerator YieldToButtom()
	{
		Vector3 tempButtomPos = new Vector3(transform.localPosition.x, bottomHeight, transform.localPosition.z);
		while (true)
		{
			yield return null;
			// Lerp by deltaTime * speed moves a fraction of the remaining distance each frame, so
			// the target is never reached exactly; the 5-unit threshold ends the leg.
			transform.localPosition = Vector3.Lerp(transform.localPosition, tempButtomPos, Time.deltaTime * speed);
			if (Vector3.Distance(transform.localPosition, tempButtomPos) < 5f)
			{
				if (MoveButtomEnd != null)
				{
					MoveButtomEnd(null);
				}
				if (isContinueToCenter)
				{
					isContinueToCenter = false;
					StartCoroutine(YieldToCenter());
				}
				break;
			}
		}
		// The jump to topHeight happens before the centre leg moves, because YieldToCenter waits
		// one frame first, so the object slides in from the top.
		transform.localPosition = new Vector3(transform.localPosition.x, topHeight, transform.localPosition.z);
	}

	private IEnumerator YieldToCenter()
	{
		Vector3 tempCenterPos = new Vector3(transform.localPosition.x, 0, transform.localPosition.z);
		yield return null;
		// Already within 0.5 of the centre, so there is nothing to animate.
		if (Vector3.Distance(transform.localPosition, tempCenterPos) < 0.5f)
		{
			yield break;
		}
		while (true)
		{
			yield return null;
			transform.localPosition = Vector3.Lerp(transform.localPosition, tempCenterPos, Time.deltaTime * speed);
			if (Vector3.Distance(transform.localPosition, tempCenterPos) < 0.5f)
			{
				transform.localPosition = tempCenterPos;
				break;
			}
		}
	}
}
