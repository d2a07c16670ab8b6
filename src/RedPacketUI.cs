/*
 * Red-packet popup. The open button first plays an ad video through SentManager. After it, the
 * popup either sells the egg given by InitData(UIParams), or requests a random reward when no
 * params are held. On success the sale hands the answer back through the params' close handler,
 * while the random reward opens the receive popup.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 红包弹窗: after the video, a red-packet egg is sold through gainsell, any other packet is
/// drawn from the random reward.
/// </summary>
public class RedPacketUI : MonoBehaviour
{
    public Button openBtn;
    public Button closeBtn;

    UIParams _uiParams;

    void Start()
    {
        openBtn.onClick.AddListener(OnClickOpenBtn);
        closeBtn.onClick.AddListener(OnClickCloseBtn);
    }

    /// <summary>
    /// uiParams carries the egg's pos, growState and _closeHandler; null for the random reward button.
    /// </summary>
    public void InitData(UIParams uiParams)
    {
        _uiParams = uiParams;
    }

    /// <summary>
    /// 定时红包
    /// </summary>
    public void InitData(int index)
    {
        // The index is not used. Clearing the params is what routes the open button to the random
        // reward, so this call drops any egg set earlier.
        _uiParams = null;
    }

    void OnClickOpenBtn()
    {
        JSONObject joData = new JSONObject();
        // The pos goes to the ad request as a string, and is empty when no egg is held.
        joData.AddField("pos", _uiParams != null ? _uiParams.pos.ToString() : "");
        SentManager.GetInstance().ADVideo(joData, () =>
        {
            if (_uiParams != null)
            {
                SellRedPacketEgg();
            }
            else
            {
                RandomReward();
            }
        }, (string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    void SellRedPacketEgg()
    {
        // A local copy of the params lets the sale callback finish with the egg that started it,
        // even if InitData runs again before the answer arrives.
        UIParams param = _uiParams;
        JSONObject jo = new JSONObject();
        jo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        jo.AddField("ip", "192.168.1.1");
        jo.AddField("pos", param.pos);
        jo.AddField("egg_type", param.growState);
        jo.AddField("is_ad", true);
        SentManager.GetInstance().PostRequest(Constant.EGG_GAINSELL, jo, (JSONObject jsonObject) =>
        {
            // With a non-zero code the popup stays open, the close handler is not called, and
            // nothing is shown.
            if (jsonObject["code"].ToInt() == 0)
            {
                GameCtrl.GetInstance().CloseRedPacketUI();
                param._closeHandler(AppleCollectUICloseType.sellSuccess, jsonObject);
            }
        }, (string error) =>
        {
            Debug.Log("红包蛋未卖出 " + error);
        });
    }

    void RandomReward()
    {
        JSONObject jo = new JSONObject();
        jo.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        jo.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        RequestUtils.Request(Constant.RANDOM_REWARD, jo, (JSONObject res) =>
        {
            GameCtrl.GetInstance().CloseRedPacketUI();
            GameCtrl.GetInstance().OpenReceiveUI(res, "randomReward");
        }, (int errCode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseRedPacketUI();
    }
}
