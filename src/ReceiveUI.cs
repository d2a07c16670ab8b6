using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 领取界面: shows the reward the answer carries; sure counts it up on the home total.
/// </summary>
public class ReceiveUI : MonoBehaviour
{
    public Text rewardText;
    public Button sureBtn;

    int reward;

    void Start()
    {
        sureBtn.onClick.AddListener(() =>
        {
            GameCtrl.GetInstance().CloseReceiveUI();
            GameMain.GetInstance().PlayCoinNumTextJumpAnimation(reward);
        });
    }

    public void Init(JSONObject jo, string uiType)
    {
        reward = jo["reward"].ToInt();
        rewardText.text = "x " + reward;
    }
}
