using UnityEngine;
using UnityEngine.UI;

public class ReceiveCompleteUI : MonoBehaviour
{
    /** 标题 */
    public Image imgTitle;

    /** 接收信息节点 */
    public GameObject objReceiveInfo;

    /** 奖励图标 */
    public Image imgReceiveIcon;

    /** 接收数量文本 */
    public Text textReceiveNum;

    /** 确定按钮 */
    public Button sureBtn;

    /** 按钮精灵图 */
    public Sprite[] spRates;

    private void Start()
    {
        sureBtn.onClick.AddListener(OnClickSureBtn);
    }

    /**
     * 点击确定按钮
     */
    private void OnClickSureBtn()
    {
        // During the novice guide, confirming moves the guide to its finished state.
        if (!GameMain.GetInstance().isCompleteNoviceGuide)
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpOver);
        }

        DoClose();
    }

    // 价格
    private string price;

    /// <summary>
    /// The value must be an integer string, because DoClose parses it with int.Parse for the coin
    /// effects.
    /// </summary>
    public void Init(string receiveNum)
    {
        price = receiveNum;
        textReceiveNum.text = "x " + receiveNum;
    }

    private void OnEnable()
    {
        sureBtn.interactable = true;
        if (GameMain.GetInstance().isCompleteNoviceGuide)
        {
            // Once the guide is complete, the pop-up closes by itself after 2.5 s.
            Invoke("DoClose", 2.5f);
        }
    }

    private void OnDisable()
    {
        // This cancels the pending auto-close so it cannot fire after the pop-up is hidden.
        CancelInvoke();
    }

    private void DoClose()
    {
        // The dialog shrinks first; the coin fly and the count effects run only after it closes.
        // Once shrinking, neither the auto-close nor a second tap can start it again.
        CancelInvoke();
        sureBtn.interactable = false;
        LeanTween.scale(this.transform.Find("dlg").gameObject, Vector3.zero, 0.3f).setOnComplete(() =>
        {
            GameCtrl.GetInstance().CloseReceiveCompleteUI();
            EffectsManager.GetInstance().PlayFlyEggOrCoin(this.transform.position, true, () =>
            {
                GameMain.GetInstance().PlayCoinNumTextJumpAnimation(int.Parse(price), () => { });
                EffectsManager.GetInstance().PlayAddCoinTextEffect(this.transform, int.Parse(price), null);
            });
        });
    }
}
