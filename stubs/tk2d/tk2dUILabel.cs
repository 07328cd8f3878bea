// Stand-in for the game's 2D Toolkit text (tk2dUILabel, tk2dTextMesh): nothing is drawn; text, colours, pivot and size
// are kept and read back. Text size is measured as laid out: ASCII half a font size wide, other characters a full one,
// lines wrapped at width (when set), NGUI colour codes ([rrggbb], [-]) take no room.
using System.Text.RegularExpressions;
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
}

public class tk2dUILabel : MonoBehaviour
{
    public string text = "";
    public Color color = Color.white;
    public Color effectColor = Color.black;
    public Color gradientBottom = Color.white;
    public UIWidget.Pivot pivot = UIWidget.Pivot.Center;
    public int fontSize = 20;
    public int width;

    public Vector2 printedSize { get { return getTextSize(text); } }

    public Vector2 getTextSize(string s)
    {
        if (string.IsNullOrEmpty(s)) return Vector2.zero;
        float w = 0, line = 0, half = fontSize / 2f;
        int lines = 1;
        foreach (char c in Regex.Replace(s, @"\[[0-9a-fA-F]{6}\]|\[-\]", ""))
        {
            if (c == '\n') { lines++; line = 0; continue; }
            float cw = c < 128 ? half : fontSize;
            if (width > 0 && line > 0 && line + cw > width) { lines++; line = 0; }
            line += cw;
            w = Mathf.Max(w, line);
        }
        return new Vector2(w, lines * fontSize);
    }
}
