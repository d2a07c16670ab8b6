/*
 * Drives the main screen's buttons and the manual accelerate energy bar. Start connects each
 * button to a GameCtrl, SentManager or EffectsManager call, and subscribes RefreshLayEggState to
 * the lay-egg event; OnDestroy removes that subscription. Each accelerate tap adds one to the
 * AccelerateManager counter, saves it to PlayerPrefs and redraws the bar. When the bar fills, the
 * counter resets, a grow-time reduction is computed and taken off the egg, and MoveEnergySlider
 * schedules SliderRun to advance the energy slider. accelerateTime is the state shared by that
 * reduction, the public MoveEnergySlider overload and SliderRun.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class MainUI : MonoBehaviour
{
    /**  首页按钮 */
    public Button homePageBtn;

    /**  任务按钮 */
    public Button taskBtn;

    /**  提现按钮 */
    public Button cashOutBtn;

    /**  偷蛋按钮 */
    public Button stealEggBtn;

    /**  高额奖励按钮 */
    public Button highRewardBtn;

    /**  在线奖励按钮 */
    public Button onLineRewardBtn;

    /**  加速按钮  */
    public Button accelerateBtn;

    /**  头像按钮 */
    public Button headBtn;

    /**  签到按钮 */
    public Button signInBtn;

    /**  幸运转盘按鈕 */
    public Button turnTableBtn;

    /**  红包文本 */
    public Text redpacketText;

    /**  能量条 */
    public Scrollbar manualaccelerateslider;

    /**  能量飞行 */
    public GameObject energyFlyObj;
    public GameObject randomRewardBtn;
    public Image accelerateIntervalMask;
    public Button withdrawBtn;
    public Image moneyIcon;
    public Text accelerateIntervalText;
    public GameObject accelerateEnergyPos;

    //Start 画布
    private Canvas canvas;

    private RectTransform rectTransform;
    //End 画布


    /**  下面导航栏 即为怪兽世界显示操作栏 */
    public GameObject lowBar;

    private GameData gameData;
    /// <summary>
    /// Seconds left in the accelerate cooldown; copied from AccelerateManager when the countdown
    /// starts and lowered by one on each tick.
    /// </summary>
    private int accelerateIntervalTime;

    private Vector3 energyFlyObjPos;
    /// <summary>
    /// Seconds to take off the egg's grow time; written by OnClickAccelerateBtn or the public
    /// MoveEnergySlider overload and read later by SliderRun, so whichever writes last before
    /// SliderRun fires is the value used.
    /// </summary>
    private int accelerateTime;

    /**
     * 初始化
     */
    private void Start()
    {
        this.rectTransform = this.transform as RectTransform;
        this.canvas = GameMain.GetInstance().mainCanvas;

        // The flying energy icon starts hidden; SliderRun hides it again after each flight.
        energyFlyObj.SetActive(false);
        energyFlyObjPos = new Vector3(370.5f, -536.8f, 0f);

        gameData = GameMain.GetInstance().GetGameData();

        // 首页按钮点击事件
        homePageBtn
            .onClick
            .AddListener(() => { this.OnClickHomePageBtn(); });

        // 任务按钮点击事件
        taskBtn
            .onClick
            .AddListener(() => { this.OnClickTaskBtn(); });

        // 提现按钮点击事件
        cashOutBtn
            .onClick
            .AddListener(() => { this.OnClickCashOutBtn(); });
        // The second withdraw button opens the same withdraw screen as cashOutBtn.
        withdrawBtn
            .onClick
            .AddListener(() => { this.OnClickCashOutBtn(); });


        // 高额奖励按钮点击事件
        highRewardBtn
            .onClick
            .AddListener(() => { this.OnClickHighRewardBtn(); });

        // 在线奖励按钮点击事件
        onLineRewardBtn
            .onClick
            .AddListener(() => { this.OnClickOnlineRewardBtn(); });

        // 偷蛋按钮点击事件
        stealEggBtn
            .onClick
            .AddListener(() => { this.OnClickStealEggBtn(); });

        // 手动加速按钮点击事件
        accelerateBtn
            .onClick
            .AddListener(() => { this.OnClickAccelerateBtn(); });

        // 头像按钮点击事件
        headBtn
            .onClick
            .AddListener(() => { this.OnClickHeadBtn(); });

        // 签到按钮点击事件
        signInBtn
            .onClick
            .AddListener(() => { this.OnClickSignInBtn(); });

        // 幸运转盘按钮点击事件
        turnTableBtn
            .onClick
            .AddListener(() => { this.OnClickTurntableBtn(); });

        // Subscribed here and removed in OnDestroy, so the event bus keeps no handler for this
        // object after it is destroyed.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_LAY_EGG_STATE, this.RefreshLayEggState);
        HorseRaceLamp.GetInstance().HideHaloImg();
    }

    private void OnDestroy()
    {
        EventBus.GetInstance().RemoveListener(EventDef.REFRESH_LAY_EGG_STATE, this.RefreshLayEggState);
    }

    /// <summary>
    /// Shows the total red packet value from the game config; the argument is not read.
    /// </summary>
    public void RefreshRedpacketText(object obj)
    {
        this.redpacketText.text = this.gameData.gameConfig.total_packet.ToString();
    }

    /**
     * 刷新下蛋状态
     */
    private void RefreshLayEggState(object obj)
    {
        // The bar is shown only while the egg is not laid; once the egg is laid it stays hidden.
        manualaccelerateslider.gameObject.SetActive(!gameData.gameConfig.is_layed);
        // With no cooldown left, the cooldown mask is hidden; while a cooldown is still running,
        // the mask is left as it is.
        if (!gameData.gameConfig.is_layed && AccelerateManager.GetInstance().manual_add_energy_interval_time == 0)
        {
            this.accelerateIntervalMask.gameObject.SetActive(false);
        }

        // 初始化滑块进度
        if (!gameData.gameConfig.is_layed)
        {
            // Bar fill is the tap count over the total, e.g. 3 taps out of 10 gives 0.3; the 1f
            // forces float division.
            manualaccelerateslider.size = AccelerateManager.GetInstance().manual_add_energy_value * 1f /
                                          Constant.AccelerateEnergyTotalCount;
        }

        // 长时间未能点击加速按钮滑块出现消失
        LeanTween.cancel(this.manualaccelerateslider.gameObject);
        // Cancelling first makes a repeat call restart the 5 second hide timer, instead of leaving
        // an older timer that would hide the bar early.
        LeanTween.delayedCall(this.manualaccelerateslider.gameObject, 5f, () =>
        {
            manualaccelerateslider.gameObject.SetActive(false);
        });
    }

    /** 审核模式下隐藏某些按钮 */
    public void SetActiveObjByApprove()
    {
        // Only hides; nothing here shows these objects again when the flag is false.
        if (GameMain.GetInstance().isApprove)
        {
            this.cashOutBtn.gameObject.SetActive(false);
            this.highRewardBtn.gameObject.SetActive(false);
            this.turnTableBtn.gameObject.SetActive(false);
            this.withdrawBtn.gameObject.SetActive(false);
            this.randomRewardBtn.SetActive(false);
            this.signInBtn.gameObject.SetActive(false);
            this.onLineRewardBtn.gameObject.SetActive(false);
            this.taskBtn.gameObject.SetActive(false);
            this.stealEggBtn.gameObject.SetActive(false);
            this.lowBar.SetActive(false);
        }
    }

    private void StartRefreshAccelerateTime()
    {
        accelerateIntervalTime = AccelerateManager.GetInstance().manual_add_energy_interval_time;
        // Ticks at once and then every second; the first tick already subtracts one, so a 10
        // second cooldown first shows 9.
        InvokeRepeating("SetAccelerateCountDownText", 0, 1);
    }

    private void SetAccelerateCountDownText()
    {
        accelerateIntervalTime--;
        this.accelerateIntervalText.text = Constant.FormatTime(accelerateIntervalTime);
        // Mask fill is the remaining seconds over 10, e.g. 4 seconds left gives 0.4.
        this.accelerateIntervalMask.fillAmount = accelerateIntervalTime / 10f;
        if (accelerateIntervalTime <= 0)
        {
            // Stops the repeating tick by name once the count reaches zero or below, then hides
            // the mask.
            CancelInvoke("SetAccelerateCountDownText");
            this.accelerateIntervalMask.gameObject.SetActive(false);
        }
    }

    private void OnClickHomePageBtn()
    {
        GameCtrl.GetInstance().OpenHomeUI();
    }

    private void OnClickTaskBtn()
    {
        GameCtrl.GetInstance().OpenTaskUI();
    }

    private void OnClickCashOutBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
    }

    private void OnClickHighRewardBtn()
    {
        SentManager.GetInstance().ShowMgxq();
    }

    private void OnClickOnlineRewardBtn()
    {
        // The online reward button opens the same sign-in screen as signInBtn.
        GameCtrl.GetInstance().OpenSignInUI();
    }

    private void OnClickStealEggBtn()
    {
        // The friend request carries the player's token and uid. On success the friends are stored
        // before the friend screen opens; no failure callback is given.
        JSONObject obj = new JSONObject();
        obj.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        obj.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        SentManager.GetInstance().PostRequest(Constant.FRIENDS, obj, (res) =>
        {
            FriendManager.GetInstance().AddProFriend(res);
            GameCtrl.GetInstance().OpenFriendUI();
        }, null);
    }


    private void OnClickAccelerateBtn()
    {
        // No taps count once the egg is laid; the player gets a toast instead.
        if (this.gameData.gameConfig.is_layed)
        {
            GameCtrl.GetInstance().OpenToastUI("清理完所有格子才能下蛋!!!");
            return;
        }

        // 屏幕坐标
        Vector3 originalScreenPos = this.accelerateEnergyPos.GetComponent<Transform>().position;

        // 特效 - 点击加速实瞬间在按钮上方从底向上升起能量值飘字
        EffectsManager.GetInstance().PlayEnergyReleaseAni(originalScreenPos);

        // 显示手动加速进度条，并且重置显示时间
        manualaccelerateslider.gameObject.SetActive(true);
        // Each tap resets the 5 second hide timer, so the bar stays visible while the player keeps
        // tapping.
        LeanTween.cancel(manualaccelerateslider.gameObject);
        LeanTween.delayedCall(manualaccelerateslider.gameObject, 5f, () =>
        {
            manualaccelerateslider.gameObject.SetActive(false);
        });
        // Pulse: the button grows to 1.2 in 0.05 s, then returns to 1 in 0.1 s.
        LeanTween.scale(this.accelerateBtn.gameObject, Vector3.one * 1.2f, 0.05f).setOnComplete(() =>
        {
            LeanTween.scale(this.accelerateBtn.gameObject, Vector3.one, 0.1f).setOnComplete(() =>
            {
            });
        });

        AccelerateManager.GetInstance().manual_add_energy_value++;

        // The tap count is saved on each tap so the bar can be restored when the screen opens
        // again.
        PlayerPrefs.SetInt("manual_add_energy_value", AccelerateManager.GetInstance().manual_add_energy_value);

        manualaccelerateslider.size = (float)AccelerateManager.GetInstance().manual_add_energy_value /
                                      Constant.AccelerateEnergyTotalCount;

        // 判断手动加速按钮点击是否到随机上限
        if (AccelerateManager.GetInstance().manual_add_energy_value ==
            AccelerateManager.GetInstance().manual_random_value)
        {
            // 弹提示暂停按钮
            GameCtrl.GetInstance().OpenAccelerateTipsUI(AccelerateManager.GetInstance().CurEggConfigInfo);
        }

        // A full bar means the tap count equals the total, e.g. 10 of 10 gives size 1; only then
        // is the cycle reset and the reduction applied.
        if (manualaccelerateslider.size == 1)
        {
            manualaccelerateslider.size = 0;

            // 重置手动加速相关数值
            AccelerateManager.GetInstance().manual_add_energy_value = 0;
            // Integer Random.Range excludes the upper bound, so the next pause point is a tap
            // count from 2 to 7.
            AccelerateManager.GetInstance().manual_random_value = Random.Range(2, 8);

            // 在本地记录这几个数值，用于下次打开界面时显示
            PlayerPrefs.SetInt("manual_random_value", AccelerateManager.GetInstance().manual_random_value);

            // This reads the tips UI state after any pop-up that was opened above during the same
            // tap.
            if (GameCtrl.GetInstance().accelerateTipsUI.manualAcceletateTipsType !=
                Enum.ManualAccelerateTipsType.LayingProgress)
            {
                // 飞行能量   
                accelerateTime =
                    Mathf.RoundToInt(gameData.gameConfig.egg_grow_time /
                                     AccelerateManager.GetInstance().manual_add_energy_total_value);
                // The reduction is grow time over the total energy value, rounded to whole
                // seconds, e.g. 600 / 20 takes 30 seconds off egg_now_grow_time.
                gameData.gameConfig.egg_now_grow_time -= accelerateTime;
                GameCtrl.GetInstance().accelerateUI.RefreshGrowTime();
                // 如果当前鸡成长值为0，则不做能量飞行，直接强制凝壳 
                if (gameData.gameConfig.egg_now_grow_time > 0)
                {
                    // Skipped when the grow time has reached zero or below, so no energy flies in
                    // that case.
                    MoveEnergySlider();
                }

                GameMain.GetInstance().GetGameData().gameConfig.egg_accelerate_used_times += 1;
                // Reports the reduction, then moves to the next egg stage config, after the local
                // values have been updated.
                AccelerateManager.GetInstance().SentMsg(accelerateTime);
                AccelerateManager.GetInstance().InitCurEggConfigInfo(false);
            }
            else
            {
                // The pop-up already reported this stage; the full bar moves on to the next one.
                AccelerateManager.GetInstance().InitCurEggConfigInfo(false);
            }
        }
    }

    /// <summary>
    /// 移动能量到加速下面进度条
    /// </summary>
    private void MoveEnergySlider()
    {
        // 初始化 
        energyFlyObj.transform.localPosition = new Vector3(370.5f, -536.8f, 0f);
        // The world position is read after the local reset, so every flight starts from the same
        // spot.
        var localStartPosition = energyFlyObj.transform.position;
        var localStartScale = energyFlyObj.transform.localScale;
        // 播放动画
        EffectsManager.GetInstance().MoveToAccelerateSlider(localStartScale, localStartPosition, () => { });
        // 增加蛋的成长进度 
        Invoke("SliderRun", 1.5f);
    }


    /// <summary>
    /// 随机减少多少秒，移动能量到加速下面进度条
    /// </summary>
    public void MoveEnergySlider(int acceleTime)
    {
        // Stores the seconds for SliderRun, which here runs after 1 s instead of 1.5 s.
        accelerateTime = acceleTime;
        // 初始化 
        energyFlyObj.transform.localPosition = new Vector3(370.5f, -536.8f, 0f);

        var localStartPosition = energyFlyObj.transform.position;
        var localStartScale = energyFlyObj.transform.localScale;
        // 播放动画
        EffectsManager.GetInstance().MoveToAccelerateSlider(localStartScale, localStartPosition, () => { });
        // 增加蛋的成长进度 
        Invoke("SliderRun", 1f);
    }

    private void SliderRun()
    {
        energyFlyObj.SetActive(false);
        // Slider gain is the share of grow time removed, e.g. 30 of 600 seconds gives 0.05.
        GameMain.GetInstance().EnergySliderRun(
            1f / GameMain.GetInstance().GetGameData().gameConfig.egg_grow_time * accelerateTime, 1f);

        // Cancels any other pending SliderRun on this object, so two queued flights advance the
        // slider only once.
        CancelInvoke("SliderRun");
    }


    /// <summary>
    /// 点击头像 广告
    /// </summary>
    private void OnClickHeadBtn()
    {
        Debug.Log("点击头像");
        SentManager.GetInstance().ShowFlowAd("");
    }

    private void OnClickSignInBtn()
    {
        GameCtrl.GetInstance().OpenSignInUI();
    }

    private void OnClickTurntableBtn()
    {
        GameCtrl.GetInstance().OpenLuckyTurntableUI();
    }
}
