/*
 * Shows the egg's ripening countdown and a "ripen now" video button, and counts down
 * `egg_now_grow_time` in the shared game config once a second. `Init` sets the button from the
 * remaining daily uses and starts the countdown only when `is_layed` differs from the cached flag.
 * Each tick lowers the time, redraws it and sends egg info at zero. The ripen button plays an ad
 * video, posts the accelerate request and passes the reply to `CallBackMature`, which closes the
 * panel. `OnDisable` stops the countdown and resets the cached flag to true, so a later `Init`
 * with `is_layed` false starts it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccelerateUI : MonoBehaviour {
    public Text matureTimeText;
    public Text waitforText;
    public Text accelerateVideoTimeText;
    public Sprite btnWhiteBGS;
    public Sprite btnGreyBGS;
    public Button accelerateVideoBtn;
    public Button accelerateVideoGuideBtn;
    GameData gameData;
    /// <summary>
    /// Cached copy of `gameConfig.is_layed`. It starts as true, so the first `Init` starts the
    /// countdown only when `is_layed` is false.
    /// </summary>
    bool islayed = true;

    void Start () {
        accelerateVideoBtn.onClick.AddListener(OnClickRipeNowBtn);
        accelerateVideoGuideBtn.onClick.AddListener(OnClickRipeNowGuideBtn);
        // `gameData` is set here, and the tick, `RefreshGrowTime` and `RipeNow` all read the
        // player and config through it.
        gameData = GameMain.GetInstance ().GetGameData ();
    }

    void OnEnable () {
        ShowAccGuideBtn (GameMain.GetInstance ().isCompleteNoviceGuide);
    }

    void OnDisable () {
        // Cancelling here means no tick keeps changing the grow time while the panel is hidden.
        if (IsInvoking ("StartRefreshLayTime")) {
            CancelInvoke ("StartRefreshLayTime");
        }
        islayed = true;
    }

    /// <summary>
    /// Exactly one of the two buttons is visible: the video button once the novice guide is
    /// complete, and the guide button before that.
    /// </summary>
    void ShowAccGuideBtn (bool isComGuide) {
        accelerateVideoBtn.gameObject.SetActive (isComGuide);
        accelerateVideoGuideBtn.gameObject.SetActive (!isComGuide);
    }

    //新手引导  点击立即成熟
    void OnClickRipeNowGuideBtn () {
        GameMain.GetInstance ().GuideShowEgg ();
    }

    /// <summary>
    /// If the time is already 0 or below, this sends egg info and stops ticking, so the check on
    /// the next line finds nothing running. Otherwise a running countdown is restarted with a 2.5 s
    /// first delay. When no countdown is running, none is started.
    /// </summary>
    public void RefreshGrowTime () {
        if (gameData.gameConfig.egg_now_grow_time <= 0) {
            GameMain.GetInstance ().SentEggInfo ();
            CancelInvoke ("StartRefreshLayTime");
        }
        if (IsInvoking ("StartRefreshLayTime")) {
            CancelInvoke ("StartRefreshLayTime");
            InvokeRepeating ("StartRefreshLayTime", 2.5f, 1f);
        }
    }
    /// <summary>
    /// Each tick removes one second. Starting at 3, the ticks show 2, 1 and 0, and the third tick
    /// also sends egg info and stops.
    /// </summary>
    void StartRefreshLayTime () {
        gameData.gameConfig.egg_now_grow_time--;
        matureTimeText.text = Constant.FormatTime (gameData.gameConfig.egg_now_grow_time);
        GameMain.GetInstance ().RefreshLayProgress ();
        if (gameData.gameConfig.egg_now_grow_time == 0) {
            GameMain.GetInstance ().SentEggInfo ();
            CancelInvoke ("StartRefreshLayTime");
        }
    }

    /// <summary>
    /// Greys the button by disabling its `ButtonClickInterval` and its interactability and swapping
    /// to the grey sprite. The button must carry both `ButtonClickInterval` and `Image`.
    /// </summary>
    private void ShowBtnGrey (Button btn) {
        btn.GetComponent<ButtonClickInterval> ().enabled = false;
        btn.interactable = false;
        btn.GetComponent<Image> ().sprite = btnGreyBGS;
    }

    /// <summary>
    /// Reverses `ShowBtnGrey`: it re-enables the click interval and interaction and restores the
    /// white sprite.
    /// </summary>
    private void ShowBtnWhite (Button btn) {
        btn.GetComponent<ButtonClickInterval> ().enabled = true;
        btn.interactable = true;
        btn.GetComponent<Image> ().sprite = btnWhiteBGS;
    }

    /// <summary>
    /// In approve mode only a toast is shown. Otherwise `ChangeChickenState` runs before the video
    /// plays, so it has already happened even if the video fails.
    /// </summary>
    void OnClickRipeNowBtn () {
        if (GameMain.GetInstance ().isApprove) {
            GameCtrl.GetInstance ().OpenToastUI ("功能暂未开放");
            return;
        }
        GameMain.GetInstance ().ChangeChickenState ();
        Debug.Log ("----------------OnClickRipeNowBtn ");
        JSONObject joData = new JSONObject ();
        SentManager.GetInstance ().ADVideo (joData, () => {
            RipeNow ();
        }, (string error) => {
            GameCtrl.GetInstance ().OpenToastUI ("视频观看失败，请重试。");
        });
    }

    /// <summary>
    /// Asks the server to ripen the egg now with the player's token and uid. On error it shows the
    /// server's message and refreshes all UI.
    /// </summary>
    void RipeNow () {
        JSONObject jo = new JSONObject ();
        jo.AddField ("token", gameData.playerInfo.token);
        jo.AddField ("uid", gameData.playerInfo.uid);
        SentManager.GetInstance ().PostRequest (Constant.ACCELERATE_MATURE, jo, (JSONObject jsonObject) => {
            Debug.Log ("--------------------广告加速  立即成熟-----  jo " + jsonObject);
            RipeNowSuccess (jsonObject);
        }, (string error) => {
            GameCtrl.GetInstance ().OpenToastUI (error);
            GameMain.GetInstance ().RefreshAllUI ();
        });
    }

    void RipeNowSuccess (JSONObject jo) {
        GameMain.GetInstance ().CallBackMature (jo, () => {
            GameCtrl.GetInstance ().CloseAccelerateUI ();
        });
    }

    public void Init (GameData.GameConfig gameConfig) {
        // The visit answer comes after OnEnable, so the buttons follow the guide state here too.
        ShowAccGuideBtn (GameMain.GetInstance ().isCompleteNoviceGuide);
        // Remaining daily uses. For example, 3 allowed and 3 used gives 0, which greys the button;
        // 3 allowed and 1 used gives 2, shown as "2次".
        int times = gameConfig.egg_mature_day_times - gameConfig.egg_mature_used_times;
        if (times == 0) {
            ShowBtnGrey (accelerateVideoBtn);
        } else {
            ShowBtnWhite (accelerateVideoBtn);
        }
        accelerateVideoTimeText.text = string.Format ("{0}次", times);
        // The countdown restarts only when is_layed changes. The time shows at once and the first
        // tick comes a second later, so the count reaches 0 no sooner than the server's does.
        if (islayed != gameConfig.is_layed) {
            islayed = gameConfig.is_layed;
            matureTimeText.text = Constant.FormatTime (gameConfig.egg_now_grow_time);
            GameMain.GetInstance ().RefreshLayProgress ();
            InvokeRepeating ("StartRefreshLayTime", 1, 1);
            // At login the taps saved before the app closed are restored.
            AccelerateManager.GetInstance ().InitCurEggConfigInfo (GameMain.GetInstance ().isLogin);
        }
    }
}
