using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 吐司: shows a message and closes itself after a short while.
/// </summary>
public class ToastUI : MonoBehaviour
{
    public Text titleText;
    public Text msgText;

    public void Init(string msg, string title)
    {
        msgText.text = msg;
        titleText.text = title;
        Invoke("Close", 2f);
    }

    private void Close()
    {
        GameCtrl.GetInstance().CloseToastUI(gameObject);
    }
}
