/*
 * One row of the friend list. `InitFriendItem` stores the friend, loads the avatar asynchronously,
 * shows the nickname and starts a cool-time countdown. The steal button asks for steal info by
 * nickname. On success it switches to the steal screen for this friend, stores the returned eggs
 * in `FriendManager` and redraws them.
 */
using UnityEngine;
using UnityEngine.UI;
//朋友列表Item
public class FriendItem : MonoBehaviour
{
    public Image headIcon;
    public Text nameText;
    public Text countDownText;
    public Button stealEggBtn;

    /// <summary>
    /// Set by `InitFriendItem`; the steal button reads its nickname, so that call must come first.
    /// </summary>
    FriendInfo info;

    void Start()
    {
        stealEggBtn.onClick.AddListener(OnClickStealEggBtn);
    }

    void OnClickStealEggBtn()
    {
        JSONObject jsonObject = new JSONObject();
        jsonObject.AddField("nickname", info.nickname);
        RequestUtils.Request(Constant.STEAL_INFO, jsonObject, JumpStealEggUI,
            (int errorCode, string err) =>
        {
            Debug.Log("偷蛋失败：" + err);
        });
    }

    /// <summary>
    /// Closes the friend, main and low-bar UIs before opening the steal screen. `jo` must hold an
    /// "eggs" list, because `UpdateFriendEggs` reads it.
    /// </summary>
    void JumpStealEggUI(JSONObject jo = null)
    {
        GameCtrl.GetInstance().CloseFriendUI();
        GameCtrl.GetInstance().CloseMainUI();
        GameCtrl.GetInstance().CloseLowBar();
        GameCtrl.GetInstance().OpenStealEggUI(info);
        GameCtrl.GetInstance().gameMenuUI.SetActive(true);
        GameMain.GetInstance().ShowOrHideChickenText(false);
        FriendManager.GetInstance().UpdateFriendEggs(jo);
        GameMain.GetInstance().RefreshEggs(FriendManager.GetInstance().EggList);
    }

    public void InitFriendItem(FriendInfo friendInfo)
    {
        info = friendInfo;
        SentManager.GetInstance().LoadImageByURL(friendInfo.avatar, (Sprite s) =>
        {
            // The sprite is applied only when both the loaded sprite and `headIcon` exist.
            if (s != null && headIcon != null)
            {
                headIcon.sprite = s;
            }
        });
        if (nameText != null)
        {
            nameText.text = friendInfo.nickname;
        }
        if (countDownText != null)
        {
            // Each callback writes the remaining cool time, formatted by `Constant.FormatTime`,
            // into the row.
            Constant.CountDownTimer(countDownText.gameObject, friendInfo.cool_time, (float time) =>
            {
                countDownText.text = Constant.FormatTime(time);
            }, true);
        }
    }
}
