/*
 * Scrolls notice text across the screen one message at a time. Show starts a scroll, or queues the
 * text while one is running. Each scroll puts the text at startPos shifted right by its width and
 * moves it linearly to endPos over 15 s. Over, invoked 0.1 s after that, starts the next queued
 * message or hides the object.
 */
using UnityEngine;
using System.Collections;
using System;

public class NoticeUi : MonoBehaviour {

	public tk2dUILabel txtMesh;
	public GameObject startPos;
	public GameObject endPos;
	public AlertNoticeCallback callback;

	ArrayList list = new ArrayList();

	bool isMove = false;

	// Use this for initialization
	void Start () {
		gameObject.SetActive(false);

		// The object survives scene loads, so queued notices keep playing across them.
		DontDestroyOnLoad(gameObject);
	}

	public void Show(int configId, params object[] args)
	{
		Show(Utility.getMsgContentFromId(configId, args));
	}
	
	public void Show(string content)
	{
		if( isMove )
		{
			list.Add(content);
		}
		else
		{
			Move(content);
		}
	}

	void Move(string content)
	{
		isMove = true;
		gameObject.SetActive(true);
		txtMesh.text = content;

		Vector2 size = txtMesh.getTextSize(content);

		// Starting one text width to the right of startPos.
		txtMesh.transform.position = startPos.transform.position + new Vector3(size.x, 0f, 0f);
		iTween.MoveTo(txtMesh.gameObject, iTween.Hash("position", endPos.transform.position, "easeType", iTween.EaseType.linear, "time", 15f));
		Invoke("Over", 15.1f);
	}

	void Over()
	{
		if( list.Count > 0)
		{
			Move((String)list[0]);
			list.RemoveAt(0);

			// The callback fires only when a queued message starts, and only once, because it is
			// cleared right after.
			if(callback != null)
			{
				callback();
				callback = null;
			}
		}
		else
		{
			isMove = false;
			gameObject.SetActive(false);
		}
	}

	public delegate void AlertNoticeCallback();
}
