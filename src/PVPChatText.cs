/*
 * Shows the PvP match chat as one label inside a scroll view. UpdateVisibleText trims the stored
 * paragraphs through PVPMatchUIDataMgr.DeleteMoreChat and joins them with newlines into the label.
 * When the text is taller than the panel, it resets the view and puts the scroll bar at 1.
 */
using UnityEngine;
using System.Text;

public class PVPChatText : MonoBehaviour 
{
    public UILabel  textLabel;
    private UIScrollView _scrollView;
    private UIScrollBar scrollBar;

    private float PanelHeight;
	void Awake () 
    {
        // Finds the ScrollBar and ScrollView children by name and listens to scroll bar changes.
        scrollBar = this.transform.FindChild("ScrollBar").GetComponent<UIScrollBar>();
        _scrollView = this.transform.FindChild("ScrollView").GetComponent<UIScrollView>();

        EventDelegate.Add(scrollBar.onChange, new EventDelegate.Callback(SetAreaPosition));
	}

    void SetAreaPosition()
    {
    }
	
 
    public void UpdateVisibleText()
    {
        Singleton<PVPMatchUIDataMgr>.Instance.DeleteMoreChat();
        StringBuilder tempchat = new StringBuilder();
        for (int i = 0; i < Singleton<PVPMatchUIDataMgr>.Instance.MParaGraphs.size;i++ )
        {
            tempchat.Append(Singleton<PVPMatchUIDataMgr>.Instance.MParaGraphs[i]);

            // A newline goes between paragraphs only, not after the last one, so three paragraphs
            // give two "\n".
            if (i!= Singleton<PVPMatchUIDataMgr>.Instance.MParaGraphs.size - 1)
            {
               tempchat.Append("\n");
            }
        }
        textLabel.text = tempchat.ToString();
        // The left and top anchors are cleared before measuring, so the label keeps the size its
        // new text gives it.
        textLabel.leftAnchor.target = null;
        textLabel.topAnchor.target = null;
        PanelHeight = _scrollView.gameObject.GetComponent<UIPanel>().height;
        // Only overflowing text resets the view and moves the scroll bar, so a short chat keeps
        // its current position.
        if (textLabel.localSize.y > PanelHeight)
        {

            _scrollView.ResetPosition();  
            scrollBar.value = 1;
        }
       

    }
   
}
