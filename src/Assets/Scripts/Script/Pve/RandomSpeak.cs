/*
 * Shows a text bubble whose background is sized to fit the label, then fades both out and destroys
 * its own game object. SetText places and sizes the parts; Update holds full opacity for the first
 * second, then fades linearly.
 */
using UnityEngine;

public class RandomSpeak : MonoBehaviour 
{
	public tk2dUILabel	mText;
	public tk2dSlicedSprite	mBG;
	private float mfAccu;
	private float mfAlpha = 1.0f;

	public void SetText(string tex)
	{
		mText.text = tex;
		Vector3 v = mText.transform.localPosition;
		v.x = 50.0f;
		int line = Mathf.CeilToInt(mText.printedSize.y / 20.0f);// 预制中描述文字的字体高度都是20,下面的数据控制在底部对齐
		v.y = mText.printedSize.y * 1.0f / 2 + 31 + line * 3;
		mText.transform.localPosition = v;

		Vector2 dim = mText.printedSize * 1.2f;
		dim.x = Mathf.Max(64, dim.x);
		dim.y += 40.0f;
		mBG.dimensions = dim;
		Vector3 v1 = mBG.transform.localPosition;
		v1.x = 50.0f;
		mBG.transform.localPosition = v1;
	}

	void Update()
	{
		mfAccu += Time.deltaTime;
		if (mfAccu > 1.0f)
		{
			// At mfAccu = 2.25 this gives Lerp(1, 0, 0.5) = 0.5, and alpha reaches 0 at 3.5
			// seconds.
			mfAlpha = Mathf.Lerp(1.0f, 0.0f, (mfAccu - 1.0f) / (3.5f - 1.0f));
			Color c = mText.color;
			c.a = mfAlpha;
			mText.color = c;
			
			c = mBG.color;
			c.a = mfAlpha;
			mBG.color = c;
			
			if (mfAccu >= 3.5f)
			{
				enabled = false;
				GameObject.Destroy(gameObject);
			}
		}
	}
}
