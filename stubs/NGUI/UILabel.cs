// Stand-in for NGUI: UILabel (text and style kept as state)
using UnityEngine;

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public enum Overflow { ShrinkContent, ClampContent, ResizeFreely, ResizeHeight }

    string mText = "";
    public Font trueTypeFont;
    public UIFont bitmapFont;
    public int fontSize = 16;
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public int spacingX = 0;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);

    /// <summary>
    /// Text is only stored, and no overflow setting resizes the label here.
    /// </summary>
    public string text { get { return mText; } set { mText = value ?? ""; } }
}
