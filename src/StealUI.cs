/*
 * Friend steal screen. InitInfo stores the friend, shows the egg grid and hides the acceleration
 * panel. Steal asks the server by nickname; on success it toasts the amount won and removes the
 * friend from FriendManager's list. Back closes this screen and restores the home UI, lower bar
 * and chicken text, then sends the egg info again.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 偷蛋界面: the friend's eggs in the egg slots, a steal button and a way back home.
/// </summary>
public class StealUI : MonoBehaviour
{
    public Text nameText;
    public Button stealBtn;
    public Button backBtn;

    FriendInfo info;

    void Start()
    {
        stealBtn.onClick.AddListener(OnClickStealBtn);
        backBtn.onClick.AddListener(OnClickBackBtn);
    }

    public void InitInfo(FriendInfo friendInfo)
    {
        info = friendInfo;
        nameText.text = friendInfo.nickname;
        GameMain.GetInstance().eggArrObj.SetActive(true);
        GameMain.GetInstance().accelerateLayEggObj.SetActive(false);
    }

    void OnClickStealBtn()
    {
        JSONObject jsonObject = new JSONObject();
        // info is set only by InitInfo, which must run before steal is pressed.
        jsonObject.AddField("nickname", info.nickname);
        RequestUtils.Request(Constant.STEALEGG, jsonObject, (JSONObject res) =>
        {
            GameCtrl.GetInstance().OpenToastUI("偷到红包 +" + res["steal_packet"].ToInt());
            FriendManager.GetInstance().RemoveProFriend(info.nickname);
        }, (int errorCode, string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });
    }

    void OnClickBackBtn()
    {
        GameCtrl.GetInstance().CloseStealEggUI();
        GameCtrl.GetInstance().OpenMainUI();
        GameCtrl.GetInstance().OpenLowBar();
        GameMain.GetInstance().ShowOrHideChickenText(true);
        GameMain.GetInstance().SentEggInfo();
    }
}
