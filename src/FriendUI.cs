/*
 * Friend list screen. `InitData` rebuilds the rows from `FriendManager` group 0, the header shows
 * `total_packet` whenever `REFRESH_MONEY_COUNT` fires, and withdraw opens the withdraw UI. Adding
 * a pro friend plays an ad video first, except in approve mode where the request goes straight
 * out. Adding a per friend sends its request without a video.
 */
using UnityEngine;
using UnityEngine.UI;
//朋友列表UI
public class FriendUI : MonoBehaviour
{
    public FriendItem friendItem;
    public Transform content;

    public Button addProFriendBtn;
    public Button addPerFriendBtn;
    public Text redPacketText;
    public Button withdrawBtn;
    public Image moneyIcon;

    void Start()
    {
        addProFriendBtn.onClick.AddListener(OnClickAddProFriendBtn);
        addPerFriendBtn.onClick.AddListener(OnClickAddPerFriendBtn);
        withdrawBtn.onClick.AddListener(OnClickWithDrawBtn);
        EventBus.GetInstance().AddListener(EventDef.REFRESH_MONEY_COUNT, RefreshRedpacketText);
    }

    void RefreshRedpacketText(object obj)
    {
        // The event argument is ignored; the total is always read from the game data.
        redPacketText.text = GameMain.GetInstance().GetGameData().gameConfig.total_packet.ToString();
    }

    void OnClickWithDrawBtn()
    {
        GameCtrl.GetInstance().OpenWithdrawUI();
    }

    void OnClickAddProFriendBtn()
    {
        if (GameMain.GetInstance().isApprove)
        {
            AddProPlayVideoSuccess();            
            return;
        }
        JSONObject jsonObject = new JSONObject();
        SentManager.GetInstance().ADVideo(jsonObject, () =>
        {
            AddProPlayVideoSuccess();
        }, (string err) =>
        {
            GameCtrl.GetInstance().OpenToastUI(err);
        });

    }

    void AddProPlayVideoSuccess()
    {
        // Only the endpoint is passed, so this screen handles no reply.
        RequestUtils.Request(Constant.ADD_PRO_FRIEND);
    }

    void OnClickAddPerFriendBtn()
    {
        RequestUtils.Request(Constant.ADD_PER_FRIEND);
    }

    void OnClickCloseBtn()
    {
        GameCtrl.GetInstance().CloseFriendUI();
    }

    public void InitData()
    {
        // Requires FriendDic[0] to be filled. The items of an earlier opening are removed first, so
        // each friend is listed once.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        foreach (var v in FriendManager.GetInstance().FriendDic[0])
        {
            // Each row is a copy of the `friendItem` prefab placed under `content`. `Destroy`
            // takes effect at the end of the frame, so the old rows still count in `childCount`
            // until then.
            Instantiate(friendItem, content).InitFriendItem(v);
        }
    }

}
