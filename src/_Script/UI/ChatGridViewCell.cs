/*
 * Renders one chat message as a single label of sender, text and formatted time, and measures the
 * height that text needs for the grid row. It also tests whether a touch falls on the sender name.
 * CalCellHeight measures a plain string, while SetUIData builds a colored one and trims the
 * message.
 */
using UnityEngine;

public class ChatGridViewCell : tk2dUIGridViewCell 
{
    public tk2dUILabel lblMessage;

    public float CalCellHeight(ChatMessage message)
    {
        string strText = message.senderName + ":" + message.msg + "(" + Utility.GetChatFormatTime(message.postTime) + ")";

        Vector2 vHeight = lblMessage.getTextSize(strText);

        return vHeight.y;
    }

	public void SetUIData(ChatMessage message)
	{		
        string textResult = Utility.setTextColor(message.senderName, TextType.ChatSender);
        textResult += Utility.setTextColor(":" + (message.msg != null ? message.msg.Trim() : string.Empty), TextType.ChatMsg);           
        textResult += Utility.setTextColor("(" + Utility.GetChatFormatTime(message.postTime) + ")", TextType.ChatTime);

        lblMessage.text = textResult;

    }

    public bool TouchedSender(ChatMessage message, Vector3 worldPos)
    {
        // The offset is taken from the cell origin with y flipped, so it can be tested against a
        // rectangle that starts at 0,0 and spans the sender name's text size; a touch to the right
        // of or below the name returns false.
        Vector3 localPos = worldPos - transform.position;
        localPos.y = -localPos.y;

        Vector2 vHeight = lblMessage.getTextSize(message.senderName);

        Rect rect = new Rect();
        rect.xMin = 0;
        rect.xMax = vHeight.x;
        rect.yMin = 0;
        rect.yMax = vHeight.y;

        if (rect.Contains(localPos))
        {
            return true;
        }

        return false;
    }
}
