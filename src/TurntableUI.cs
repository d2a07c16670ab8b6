/*
 * Lucky turntable screen. On enable it subscribes to the data-loaded event, then either shows
 * cached data at once or emits a refresh and waits for that event. A lottery tap sets _isRunning
 * and spins the wheel five eased turns. The flag clears 0.5 s after the spin stops or when the
 * lottery request fails, so taps during a spin are ignored.
 */
using System;
using Enum;
using UnityEngine;
using UnityEngine.UI;

public class TurntableUI : MonoBehaviour
{
    /** 返回按钮 */
    public Button btnBack;

    /** 开始抽奖按钮 */
    public Button startTurnBackBtn;

    /** 剩余抽奖次数文字 */
    public Text surplusCountText;

    public GameObject turntableitem;

    /** 转盘数据 */
    private JSONObject _turntableData;

    public GameObject chooseImg;
    /// <summary>
    /// True from a lottery tap until the spin settles or the request fails; it blocks a second spin
    /// and the address check.
    /// </summary>
    private bool _isRunning = false;

    private void DoLottery()
    {
        RequestUtils.Request(
            Constant.TURNTABLE_RUN,
            null,
            (res) => { StartRun(res); },
            (errCode, err) => { _isRunning = false; }
        );
    }

    private void OnEnable()
    {
        this.chooseImg.SetActive(false);
        EventBus.GetInstance().AddListener(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, OnLoadTurntableDataSuccess);
        JSONObject data = TurntableDataManager.GetInstance().GetTurntableData();
        if (data == null)
        {
            // Without cached data, a refresh is requested and the display updates when
            // LOAD_TURNTABLE_DATA_SUCCESS arrives.
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA, null);
            return;
        }

        this.OnLoadTurntableDataSuccess(data);
    }

    private void OnDisable()
    {
        EventBus.GetInstance().RemoveListener(EventDef.LOAD_TURNTABLE_DATA_SUCCESS, OnLoadTurntableDataSuccess);
    }

    private void Start()
    {
        // 返回按钮点击事件
        btnBack.onClick.AddListener(OnClickBackBtn);
        // 开始抽奖按钮点击事件
        this.startTurnBackBtn.onClick.AddListener(OnClickLotteryBtn);
    }

    /**
     * 加载转盘数据完成回调
     */
    private void OnLoadTurntableDataSuccess(object param)
    {
        this._turntableData = (JSONObject)param;
        this.surplusCountText.text = this._turntableData["surplus_count"].ToInt().ToString();
    }

    /**
     * 点击返回按钮
     */
    private void OnClickBackBtn()
    {
        GameCtrl.GetInstance().CloseLuckyTurntableUI();
    }


    /**
     * 抽奖按钮点击
     */
    private void OnClickLotteryBtn()
    {
        if (this._isRunning)
        {
            return;
        }

        this._isRunning = true;
        StartRun();
    }

    /**
     * 点击填写地址按钮
     */
    private void OnClickAddressBtn()
    {
        if (this._isRunning)
        {
            return;
        }

        if (this._turntableData == null
            || this._turntableData.IsNull
            || this._turntableData["physical_goods"] == null)
        {
            return;
        }

        bool isGoodsEnough = false;
        JSONObject physicalGoods = this._turntableData["physical_goods"];
        for (int i = 0; i < physicalGoods.Count; i++)
        {
            var thisGoods = physicalGoods[i];
            // One item whose collected fragments reach its total is enough, e.g. 10 of 10.
            if (thisGoods["my_fragment"].i >= thisGoods["total_fragment"].i)
            {
                isGoodsEnough = true;
                break;
            }
        }


        if (!isGoodsEnough)
        {
            GameCtrl.GetInstance().OpenToastUI("碎片未集满，暂时不需要填写收货地址");
            return;
        }
    }

    /**
     * 开始运转
     */
    public void StartRun(JSONObject res = null)
    {
        this.chooseImg.SetActive(false);

        // Integer Random.Range excludes 6, so the stop slot is 0 to 5; the response passed in is
        // not read.
        float rotateToIndex = UnityEngine.Random.Range(0, 6);
        float oringinalAngle = this.turntableitem.transform.localRotation.eulerAngles.z % 360;
        // Turning by 360 minus the current angle first brings the wheel back to 0, e.g. 90 becomes
        // 270.
        oringinalAngle = oringinalAngle > 0 ? (360 - oringinalAngle) : (0 - oringinalAngle);

        // The total turn is that return, minus five full turns, plus 60 degrees per slot, so the
        // wheel ends on a multiple of 60; e.g. from 90 with slot 2: 270 - 1800 + 120 = -1410,
        // which ends at 120.
        turntableitem.LeanRotateAroundLocal(Vector3.forward, (oringinalAngle - 360 * 5 + 360 / 6 * rotateToIndex), 5)
            .setEaseInOutExpo().setOnComplete(() =>
            {
                // The highlight appears and the flag clears half a second after the wheel stops.
                LeanTween.delayedCall(this.turntableitem, 0.5f, () =>
                {
                    this.chooseImg.SetActive(true);
                    this._isRunning = false;
                });
            });
    }

    /**
     * 请求抽奖
     */
    private void StartLottery()
    {
        DoLottery();
    }

    /**
     * 抽奖失败回调
     */
    private void OnLotteryFailed(string err)
    {
        _isRunning = false;
    }
}
