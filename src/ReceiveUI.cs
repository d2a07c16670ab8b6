using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 领取界面: shows the reward the answer carries.
/// </summary>
public class ReceiveUI : MonoBehaviour
{
    public Text rewardText;
    public Button sureBtn;

    void Start()
    {
        sureBtn.onClick.AddListener(() => { GameCtrl.GetInstance().CloseReceiveUI(); });
    }

    public void Init(JSONObject jo, string uiType)
    {
        rewardText.text = "x " + jo["reward"].ToInt();
    }
}
