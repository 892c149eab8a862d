// Stand-in for the NGUI widgets the scripts use: UILabel, UITexture and UIFont. Nothing is drawn;
// a font measures text from its lines and characters.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
    public UIFont font;
    public bool multiLine = true;
}

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}

public class UIFont
{
    public enum SymbolStyle { None }

    /// <summary>Relative to the label's scale: width half the longest line's characters, height the lines.</summary>
    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        int longest = 0;
        string[] lines = text.Split('\n');
        foreach (string line in lines) if (line.Length > longest) longest = line.Length;
        return new Vector2(longest * 0.5f, lines.Length);
    }
}
