/*
 * Collect dialog for one egg slot. `Init` shows one of three panels (gold egg, normal egg or
 * rubbish) based on `growState` and fills in the price and multiplier. Every action posts the same
 * `EGG_GAINSELL` request with token, uid, a fixed ip, slot pos, egg type and `is_ad`. On code 0
 * the caller's close handler gets the reply and the dialog closes. The gold multiple and rubbish
 * buttons first play an ad video and set `isPlayVideo`, so `is_ad` is true; approve mode blocks
 * them with a toast. During the novice guide the multiple button shows the tutorial packet without
 * any request.
 */
using UnityEngine;
using UnityEngine.UI;

public class EggCollectUI : MonoBehaviour {
    public GameObject normalEggPanel;
    public GameObject goldEggPanel;
    public GameObject rubbishPanel;

    public Text normalRedpacketpriceText;
    public Button normalSellBtn;
    public GameObject normalMoneyIcon;

    public Text goldRedpacketpriceText;
    public GameObject videoImgObj;
    public Text goldMultipleText;
    public Text goldRemainTimeText;
    public Button goldMultipleGetBtn;
    public Button goldNormalGetBtn;
    public GameObject goldMoneyIcon;

    public Button nowCleanRubbishBtn;
    public Button closeRubbishBtn;
    public Sprite goldMultipleNormalImg;
    public Sprite goldMultipleTestImg;
    /// <summary>
    /// Sent to the server as is_ad. It is reset on every enable, so it is true only after a video
    /// was watched during this opening.
    /// </summary>
    bool isPlayVideo;
    /// <summary>
    /// Set by `Init` and read by every request for `pos`, `growState` and `_closeHandler`, so
    /// `Init` must run before any button is clicked.
    /// </summary>
    UIParams _uiParams;
    float _multiple;

    void OnEnable () {
        isPlayVideo = false;
    }

    void Start () {
        normalSellBtn.onClick.AddListener (OnClickSell);
        goldMultipleGetBtn.onClick.AddListener (OnClickMultipleGetBtn);
        goldNormalGetBtn.onClick.AddListener (OnClickNormalGetBtn);
        nowCleanRubbishBtn.onClick.AddListener (OnClickNowCleanRubbishBtn);
        closeRubbishBtn.onClick.AddListener (OnClickCloseRubbishBtn);
    }

    void ShowAccGuideBtn (bool isComGuide) {
        videoImgObj.gameObject.SetActive (isComGuide);
        goldMultipleText.gameObject.SetActive (isComGuide);
        goldRemainTimeText.gameObject.SetActive (isComGuide);
    }

    public void Init (UIParams param, float multiple) {
        _uiParams = param;
        _multiple = multiple;

        // `growState` is compared as an int. Any value other than gold egg or normal egg shows the
        // rubbish panel.
        if (_uiParams.growState == (int)Enum.GrowState.GOLDEGG) //金蛋
        {
            goldEggPanel.SetActive (true);
            normalEggPanel.SetActive (false);
            rubbishPanel.SetActive (false);
            goldRedpacketpriceText.text = " " + param.eggPrice;

            // Approve mode uses the test sprite and hides the video icon, the multiplier and the
            // remaining-times text.
            if (GameMain.GetInstance ().isApprove) {
                goldMultipleGetBtn.GetComponent<Image> ().sprite = goldMultipleTestImg;
                videoImgObj.gameObject.SetActive (false);
                goldMultipleText.gameObject.SetActive (false);
                goldRemainTimeText.gameObject.SetActive (false);
            } else {
                goldMultipleGetBtn.GetComponent<Image> ().sprite = goldMultipleNormalImg;
                videoImgObj.gameObject.SetActive (true);
                goldMultipleText.gameObject.SetActive (true);
                goldRemainTimeText.gameObject.SetActive (true);
                // For example, a multiple of 3 gives "3倍领取"; 2.6 rounds to 3.
                goldMultipleText.text = Mathf.RoundToInt (multiple) + "倍领取";
            }

            // While the guide is unfinished, the price text is overwritten with a tenth of
            // `tutorial_packet`.
            if (!GameMain.GetInstance ().isCompleteNoviceGuide) {
                goldRedpacketpriceText.text = " " + (GameMain.GetInstance ().GetGameData ().playerInfo.tutorial_packet / 10);
            }
        } else if (_uiParams.growState == (int)Enum.GrowState.NORMALEGG) { //普蛋
            normalEggPanel.SetActive (true);
            goldEggPanel.SetActive (false);
            rubbishPanel.SetActive (false);
            normalRedpacketpriceText.text = "X " + param.eggPrice;
        } else //垃圾
        {
            normalEggPanel.SetActive (false);
            goldEggPanel.SetActive (false);
            rubbishPanel.SetActive (true);
        }
    }

    //普通卖出
    public void OnClickSell () {
        JSONObject jo = new JSONObject ();
        jo.AddField ("token", GameMain.GetInstance ().GetGameData ().playerInfo.token);
        jo.AddField ("uid", GameMain.GetInstance ().GetGameData ().playerInfo.uid);
        jo.AddField ("ip", "192.168.1.1");
        jo.AddField ("pos", _uiParams.pos);
        jo.AddField ("egg_type", _uiParams.growState);
        // This is false here unless a video was watched earlier in this same opening.
        jo.AddField ("is_ad", isPlayVideo);

        SentManager.GetInstance ().PostRequest (Constant.EGG_GAINSELL, jo, (JSONObject jsonObject) => {
            // Only code 0 is handled. Any other code leaves the dialog open with nothing shown.
            if (jsonObject["code"].ToInt () == 0) {
                Debug.Log ("---------------------egg_GAINSELL- jo " + jsonObject);

                // The handler gets `sellSuccess` and the full server reply.
                _uiParams._closeHandler (AppleCollectUICloseType.sellSuccess, jsonObject);
                GameCtrl.GetInstance ().CloseEggCollectUI ();
            }
        }, (string error) => {
            Debug.Log ("当前鸡蛋未卖出 " + error);
        });
    }

    //普通领取
    private void OnClickNormalGetBtn () {
        // The gold egg's plain collect sends the same request as a sale, with no video.
        JSONObject jo = new JSONObject ();
        jo.AddField ("token", GameMain.GetInstance ().GetGameData ().playerInfo.token);
        jo.AddField ("uid", GameMain.GetInstance ().GetGameData ().playerInfo.uid);
        jo.AddField ("ip", "192.168.1.1");
        jo.AddField ("pos", _uiParams.pos);
        jo.AddField ("egg_type", _uiParams.growState);
        jo.AddField ("is_ad", isPlayVideo);
        SentManager.GetInstance ().PostRequest (Constant.EGG_GAINSELL, jo, (JSONObject jsonObject) => {
            if (jsonObject != null && jsonObject["code"].ToInt () == 0) {
                Debug.Log ("---------------------egg_GAINSELL- jo " + jsonObject);

                _uiParams._closeHandler (AppleCollectUICloseType.sellSuccess, jsonObject);
                GameCtrl.GetInstance ().CloseEggCollectUI ();
            }
        }, (string error) => {
            Debug.Log ("当前鸡蛋未卖出 " + error);
        });
    }

    //金蛋多倍领取
    private void OnClickMultipleGetBtn () {
        // Guide path: it sends no request and plays no video. It advances the help to step 5,
        // shows the full tutorial packet as received and closes the dialog.
        if (!GameMain.GetInstance ().isCompleteNoviceGuide) {
            HelpUI.GetInstance ().CheckHelp (HelpUI.HelpState.HelpStep5);
            goldRedpacketpriceText.text = " " + (GameMain.GetInstance ().GetGameData ().playerInfo.tutorial_packet / 10);
            GameCtrl.GetInstance ().OpenReceiveCompleteUI (GameMain.GetInstance ().GetGameData ().playerInfo.tutorial_packet.ToString ());
            GameCtrl.GetInstance ().CloseEggCollectUI ();
            return;
        }
        if (GameMain.GetInstance ().isApprove) {
            GameCtrl.GetInstance ().OpenToastUI ("功能暂未开放");
            return;
        }

        JSONObject joData = new JSONObject ();
        joData.AddField ("pos", _uiParams.pos);
        // Only a success callback is passed, so a failed video leaves this dialog with no message.
        SentManager.GetInstance ().ADVideo (joData, MultipleGetSuccess);
    }

    private void MultipleGetSuccess () {
        // Set once the video has been watched, so the gainsell request reports is_ad as true.
        isPlayVideo = true;
        JSONObject jo = new JSONObject ();
        jo.AddField ("token", GameMain.GetInstance ().GetGameData ().playerInfo.token);
        jo.AddField ("uid", GameMain.GetInstance ().GetGameData ().playerInfo.uid);
        jo.AddField ("ip", "192.168.1.1");
        jo.AddField ("pos", _uiParams.pos);
        jo.AddField ("egg_type", _uiParams.growState);
        jo.AddField ("is_ad", isPlayVideo);
        SentManager.GetInstance ().PostRequest (Constant.EGG_GAINSELL, jo, (JSONObject jsonObject) => {
            if (jsonObject["code"].ToInt () == 0) {
                Debug.Log ("---------------------egg_GAINSELL- jo " + jsonObject);

                _uiParams._closeHandler (AppleCollectUICloseType.sellSuccess, jsonObject);
                GameCtrl.GetInstance ().CloseEggCollectUI ();
            }
        }, (string error) => {
            Debug.Log ("当前鸡蛋未卖出 " + error);
        });
    }

    void OnClickCloseRubbishBtn () {
        GameCtrl.GetInstance ().CloseEggCollectUI ();
    }

    //广告清理垃圾
    void OnClickNowCleanRubbishBtn () {
        Debug.Log ("清理垃圾");
        if (GameMain.GetInstance ().isApprove) {
            GameCtrl.GetInstance ().OpenToastUI ("功能暂未开放");
            return;
        }

        JSONObject jsonObject = new JSONObject ();
        SentManager.GetInstance ().ADVideo (jsonObject, () => {
            Debug.Log ("---------- OnClickedWeedingADVideo");
            CleanRubbishSuccess ();
        }, (string err) => {
            GameCtrl.GetInstance ().OpenToastUI ("清除失败：" + err);
        });
    }

    /// <summary>
    /// Sends the same gainsell request for the rubbish slot, with `is_ad` true because the video
    /// finished.
    /// </summary>
    void CleanRubbishSuccess () {
        isPlayVideo = true;
        JSONObject jo = new JSONObject ();
        jo.AddField ("token", GameMain.GetInstance ().GetGameData ().playerInfo.token);
        jo.AddField ("uid", GameMain.GetInstance ().GetGameData ().playerInfo.uid);
        jo.AddField ("ip", "192.168.1.1");
        jo.AddField ("pos", _uiParams.pos);
        jo.AddField ("egg_type", _uiParams.growState);
        jo.AddField ("is_ad", isPlayVideo);
        SentManager.GetInstance ().PostRequest (Constant.EGG_GAINSELL, jo, (JSONObject jsonObject) => {
            if (jsonObject != null && jsonObject["code"].ToInt () == 0) {
                Debug.Log ("---------------------egg_GAINSELL- jo " + jsonObject);

                _uiParams._closeHandler (AppleCollectUICloseType.sellSuccess, jsonObject);
                GameCtrl.GetInstance ().CloseEggCollectUI ();
            }
        }, (string error) => {
            Debug.Log ("清理垃圾未完成 " + error);
        });
    }
}
