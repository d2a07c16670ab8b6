/*
 * Prize popup: Init takes the name from the plate item and the count from the reward, so a count
 * of 3 shows "x 3". Sure closes it through GameCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 砸蛋抽奖完成界面: the prize of the spin.
/// </summary>
public class TurntableCompleteUI : MonoBehaviour
{
    public Text nameText;
    public Text countText;
    public Button sureBtn;

    void Start()
    {
        sureBtn.onClick.AddListener(() => { GameCtrl.GetInstance().CloseTurntableCompleteUI(); });
    }

    public void Init(JSONObject rewardInfo, JSONObject plateItem)
    {
        nameText.text = plateItem["name"].str;
        countText.text = "x " + rewardInfo["count"].ToInt();
    }
}
