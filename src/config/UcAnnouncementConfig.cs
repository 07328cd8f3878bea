/*
 * Plain data holders: an announcement index with an array of titled notices.
 */
using UnityEngine;

public class UcAnnouncementNoticeConfig
{
	public string title;
	public string content;
}

public class UcAnnouncementConfig
{
	public int idx;
	public UcAnnouncementNoticeConfig[] notice;
}
