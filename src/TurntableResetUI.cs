/*
 * Confirmation dialog for resetting the turntable cycle. Init sets the tip text, the OK button
 * sprite and whether OK can be pressed from the can-reset flag. OnEnable binds close and cancel,
 * and binds the reset request only when that flag is set. A successful reset shows a toast, emits
 * the turntable refresh event and closes the dialog.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TurntableResetUI : MonoBehaviour
{
    /** 提示文字 */
    public Text textTips;

    /** 关闭按钮 */
    public Button btnClose;

    /** 取消按钮 */
    public Button btnCancel;

    /** 确认按钮 */
    public Button btnOk;

    /** 确定按钮背景贴图 - 灰色 */
    public Sprite spOkBtnDisable;

    /** 确定按钮背景贴图 - 紫色 */
    public Sprite spOkBtnEnabled;

    /** 服务器返回可重置状态 */
    private bool _canReset;

    /** 重置转盘提示文字 */
    private static readonly string strCanResetTips =
        "提示：\n您所积累的奖品碎片将会被重置清零，新的7日活动周期将从今日重新开始计时。";

    /** 重置转盘提示文字 */
    private static readonly string strCantResetTips = "提示：\n今日已进行抽奖，无法重置，请明日再试！";


    public void Init(bool canReset)
    {
        this._canReset = canReset;

        if (canReset)
        {
            textTips.text = strCanResetTips;
            btnOk.GetComponent<Image>().sprite = spOkBtnEnabled;
            btnOk.interactable = true;
        }
        else
        {
            textTips.text = strCantResetTips;
            btnOk.GetComponent<Image>().sprite = spOkBtnDisable;
            btnOk.interactable = false;
        }
    }

    private void OnEnable()
    {
        // 添加事件监听器
        btnClose.onClick.AddListener(DoClose);
        btnCancel.onClick.AddListener(DoClose);
        // The reset listener is added only here, so Init must run before the dialog is enabled for
        // a true flag to take effect.
        if (_canReset)
        {
            btnOk.onClick.AddListener(ResetTurntable);
        }
    }

    private void OnDisable()
    {
        // 移除事件监听器
        btnClose.onClick.RemoveAllListeners();
        btnCancel.onClick.RemoveAllListeners();
        // All three buttons are cleared on disable, so each enable leaves at most one listener per
        // button.
        btnOk.onClick.RemoveAllListeners();
    }

    private void DoClose()
    {
        GameCtrl.GetInstance().CloseTurntableResetUI();
    }

    /**
     * 重置转盘
     */
    private void ResetTurntable()
    {
        // A failed request does nothing and leaves the dialog open.
        RequestUtils.Request(
            Constant.TURNTABLE_RESET,
            null,
            (res) =>
            {
                GameCtrl.GetInstance().OpenToastUI("已为您重置抽奖周期，请记得按时来抽奖哦");
                EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA);
                GameCtrl.GetInstance().CloseTurntableResetUI();
            },
            (errCode, err) => { }
        );
    }
}
