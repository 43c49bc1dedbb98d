// Stand-in for NGUI: UITextList (paragraphs shown on its label)
using System.Text;
using UnityEngine;

public class UITextList : MonoBehaviour
{
    public UILabel textLabel;
    public int paragraphHistory = 100;

    readonly BetterList<string> mParagraphs = new BetterList<string>();

    public void Add(string text)
    {
        mParagraphs.Add(text);
        while (mParagraphs.size > paragraphHistory) mParagraphs.RemoveAt(0);
        UpdateLabel();
    }

    public void Clear()
    {
        mParagraphs.Clear();
        UpdateLabel();
    }

    /// <summary>
    /// Joins every paragraph into the label, unlike NGUI, which wraps lines and scrolls them.
    /// </summary>
    void UpdateLabel()
    {
        if (textLabel == null) textLabel = GetComponentInChildren<UILabel>();
        if (textLabel == null) return;
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < mParagraphs.size; ++i)
        {
            if (i > 0) sb.Append('\n');
            sb.Append(mParagraphs[i]);
        }
        textLabel.text = sb.ToString();
    }
}
