/*
 * A tip bubble that shows a title and a message on two lines. Both the close button and
 * `CloseBubbleTips` destroy its `GameObject`.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleTips : MonoBehaviour
{
    public Text infoText;
    public Button closeBtn;

    private const string bubbleStr = "{title}\n{msg}";

    void Start()
    {
        closeBtn.onClick.AddListener(()=> {
            Destroy(this.gameObject);
        });
    }

    public void SetInfo(string title, string msg)
    {
        // For example, ("Tip", "Hi") gives "Tip\nHi".
        infoText.text = bubbleStr.Replace("{title}", title).Replace("{msg}", msg);
    }

    public void CloseBubbleTips()
    {
        Destroy(this.gameObject);
    }
}
