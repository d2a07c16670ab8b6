/*
 * Task popup: Init shows the task's name and its reward.pay_ticket as "x N", and sure closes the
 * popup through GameCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特定任务弹窗: a task's name and its reward.pay_ticket.
/// </summary>
public class TaskSpecialUI : MonoBehaviour
{
    public Text nameText;
    public Text rewardText;
    public Button sureBtn;

    void Start()
    {
        sureBtn.onClick.AddListener(() => { GameCtrl.GetInstance().CloseTaskSpecialUI(); });
    }

    public void Init(JSONObject taskInfo)
    {
        nameText.text = taskInfo["name"].str;
        rewardText.text = "x " + taskInfo["reward"]["pay_ticket"].ToInt();
    }
}
