// 系统邮件类型 (服务器 type; 1 为普通邮件, 标题内容自带)
public enum MailType
{
	MAIL_TYPE_SYSTEM = 2,
	/// <summary>
	/// Implicit values follow SYSTEM = 2: PLUNDERED is 3, and so on up to HEROFULL at 12.
	/// </summary>
	MAIL_TYPE_PLUNDERED,
	MAIL_TYPE_BE_DARE,
	MAIL_TYPE_CREDITS,
	MAIL_TYPE_RANK,
	MAIL_TYPE_RANK_LUCK,
	MAIL_TYPE_RANK_WORSHIP,
	MAIL_TYPE_ORE,
	MAIL_TYPE_THIEF,
	MAIL_TYPE_OTHER,
	MAIL_TYPE_HEROFULL,
}

public enum MailFriendItemType
{
	Mail,
	Apply,
	/// <summary>
	/// Alias of Apply, value 1.
	/// </summary>
	MAIL_FRIEND_TYPE_APPLY = Apply,
}

// 0 arena 1报名
public enum MailBattleType
{
	Arena,
	Dobk,
}
