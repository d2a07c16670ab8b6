/*
 * Central UI switchboard for the game scene: Init looks up each panel under the main canvas once
 * and stores it in a field, and the Open/Close pairs then toggle those panels, some also filling
 * the panel's own component first and showing or hiding an ad at a fixed position. Four panels act
 * as bottom-bar tabs: currentMenuStatus records the open tab, and each tab opener closes the
 * previous tab and swaps the button sprites. HasOpenSomeUI reports whether any registered panel is
 * active. The nested Handlers class keeps a string-keyed table of success and fail callbacks on
 * the singleton, so its helpers need GetInstance to return a live instance, which only happens
 * after Init.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameCtrl : MonoBehaviour
{
    /// <summary>
    /// Set only inside Init, so GetInstance and every static Handlers helper see null until Init
    /// has run on the scene's GameCtrl.
    /// </summary>
    private static GameCtrl instance;
    /// <summary>
    /// 游戏菜单
    /// </summary>
    [HideInInspector]
    public GameObject gameMenuUI;
    /// <summary>
    /// 主UI
    /// </summary>
    [HideInInspector]
    public GameObject mainUI;
    /// <summary>
    /// 偷蛋UI
    /// </summary>
    [HideInInspector]
    public GameObject stealUI;
    /// <summary>
    /// 提现UI
    /// </summary>
    [HideInInspector]
    public GameObject withdrawUI = null;
    /// <summary>
    /// 任务UI
    /// </summary>
    [HideInInspector]
    public GameObject taskUI = null;
    /// <summary>
    /// 收蛋ui
    /// </summary>
    [HideInInspector]
    public GameObject eggCollectUI = null;
    /// <summary>
    /// 加速界面
    /// </summary>
    [HideInInspector]
    public AccelerateUI accelerateUI;
    /// <summary>
    /// 玩法介绍界面
    /// </summary>
    [HideInInspector]
    public GameObject howToPlayUI;
    /// <summary>
    /// 提现记录界面
    /// </summary>
    [HideInInspector]
    public GameObject withdrawalsRecordUI;
    /// <summary>
    /// 特定任务弹窗界面
    /// </summary>
    [HideInInspector]
    public GameObject taskSpecialUI;
    /// <summary>
    /// 领取界面
    /// </summary>
    [HideInInspector]
    public GameObject receiveUI;
    /// <summary>
    /// 账户权益保护指引界面
    /// </summary>
    [HideInInspector]
    public GameObject protectionGuidelinesUI;
    /// <summary>
    /// 微信加载页面
    /// </summary>
    [HideInInspector]
    public GameObject wXLoadingUI;
    /// <summary>
    /// 账户权益保护协议 (用户协议)
    /// </summary>
    [HideInInspector]
    public GameObject userAgreementUI;
    /// <summary>
    /// 账户权益保护协议 (隐私协议)
    /// </summary>

    [HideInInspector]
    public GameObject privacyPolicyUI;
    /// <summary>
    /// 签到
    /// </summary>

    [HideInInspector]
    public GameObject signinUI;
    /// <summary>
    /// 砸蛋抽奖
    /// </summary>

    [HideInInspector]
    public GameObject luckyTurntableUI;

    /// <summary>
    /// 砸蛋抽奖完成界面
    /// </summary>
    [HideInInspector]
    public GameObject turntableCompleteUI;

    /// <summary>
    /// 砸蛋抽奖记录界面
    /// </summary>
    [HideInInspector]
    public GameObject turntableRecordUI;

    /// <summary>
    /// 砸蛋抽奖帮助界面
    /// </summary>
    [HideInInspector]
    public GameObject turntableHelpUI;

    /// <summary>
    /// 砸蛋抽奖重置界面
    /// </summary>
    [HideInInspector]
    public GameObject turntableResetUI;
    /// <summary>
    /// 好友界面
    /// </summary>
    [HideInInspector]
    public GameObject friendUI;
    /// <summary>
    /// 账户注销界面
    /// </summary>
    [HideInInspector]
    public GameObject accountCancellationUI;
    /// <summary>
    /// 设置
    /// </summary>
    [HideInInspector]
    private GameObject settingUI;
    /// <summary>
    /// 加载条
    /// </summary>
    [HideInInspector]
    public GameObject loadingUI;
    /// <summary>
    /// Private, like settingUI, so they are reached only through OpenSuccessUI/CloseSuccessUI and
    /// OpenFailUI/CloseFailUI.
    /// </summary>
    private GameObject successUI;
    private GameObject failUI;

    /// <summary>
    /// 网络提示ui
    /// </summary>
    [HideInInspector]
    public GameObject errorInfoUI;
    /// <summary>
    /// 领取完成界面
    /// </summary>
    [HideInInspector]
    public GameObject receiveCompleteUI;

    /// <summary>
    /// 购买限时道具
    /// </summary>
    [HideInInspector]
    public GameObject buyPropUI;

    /// <summary>
    /// 邀请界面
    /// </summary>
    [HideInInspector]
    public GameObject inviteUI;

    /// <summary>
    /// 邀请纪录界面
    /// </summary>
    [HideInInspector]
    public GameObject inviteRecordUI;

    /// <summary>
    /// 邀请帮助界面
    /// </summary>
    [HideInInspector]
    public GameObject inviteHelpUI;

    /// <summary>
    /// 分享界面
    /// </summary>
    [HideInInspector]
    public GameObject shareUI;

    /// <summary>
    /// 下边栏
    /// </summary>
    [HideInInspector]
    public GameObject lowBar;

    /// <summary>
    /// 红包弹窗
    /// </summary>
    [HideInInspector]
    public GameObject redPacketUI;

    /// <summary>
    /// 全屏加速  后续加速 及缓存相关提示
    /// </summary>
    [HideInInspector]
    public AccelerateTipsUI accelerateTipsUI;

    /// <summary>
    /// 引导遮罩
    /// </summary>
    [HideInInspector]
    public GameObject guideMask;

    /// <summary>
    /// Bottom-bar button images. Each tab opener sets its button to the "choose" sprite and the
    /// matching closer sets it back to "normal". These and the sprites below are assigned in the
    /// Inspector, not in Init.
    /// </summary>
    public Image homePageBtn;

    public Image taskBtn;

    public Image withdrwaBtn;

    public Image stealEggBtn;

    /// <summary>
    /// Sprite pairs for the four tab buttons; the steal-egg pair is the one shown for the friend
    /// tab (status 2).
    /// </summary>
    public Sprite homepagechoose;
    public Sprite homepagenormal;

    public Sprite stealeggbtnchoose;
    public Sprite stealeggbtnnormal;

    public Sprite taskbtnchoose;
    public Sprite taskbtnnormal;

    public Sprite withdrawchoose;
    public Sprite withdrawnormal;

    /// <summary>
    /// Prefab cloned by OpenToastUI, one clone per message.
    /// </summary>
    public GameObject toastUIPrf;

    /// <summary>
    /// Read by CloseCurrentMenu to pick the tab to close, and written only by the four tab openers
    /// after they close the previous tab. Its starting value 0 means the first tab switch closes
    /// the home panels.
    /// </summary>
    [HideInInspector]
    public int currentMenuStatus = 0; // 0-主页  1-任务 2-好友 3-钱包

    /// <summary>
    /// Panels checked by HasOpenSomeUI, filled by Init in lookup order.
    /// </summary>
    List<GameObject> someUIList = new List<GameObject>();

    /// <summary>
    /// Returns null until Init has run.
    /// </summary>
    public static GameCtrl GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Must run once before any other member is used. Each Transform.Find looks for a direct child
    /// of the main canvas by exact name; if a child is missing, Find returns null, the following
    /// .gameObject access throws, and Init stops there with the later fields left unset.
    /// </summary>
    public void Init()
    {
        // Assigned before any lookup, so the singleton is already set even if a later Find fails.
        instance = this;
        gameMenuUI = GameMain.GetInstance().mainCanvas.transform.Find("GameMenu").gameObject;
        // settingUI is private; only OpenSettingUI and CloseSettingUI reach it.
        settingUI = GameMain.GetInstance().mainCanvas.transform.Find("SettingUI").gameObject;
        someUIList.Add(settingUI);
        loadingUI = GameMain.GetInstance().mainCanvas.transform.Find("LoadingUI").gameObject;
        someUIList.Add(loadingUI);
        lowBar = GameMain.GetInstance().mainCanvas.transform.Find("lowBar").gameObject;
        someUIList.Add(lowBar);
        mainUI = GameMain.GetInstance().mainCanvas.transform.Find("MainUI").gameObject;
        someUIList.Add(mainUI);
        stealUI = GameMain.GetInstance().mainCanvas.transform.Find("StealUI").gameObject;
        someUIList.Add(stealUI);
        eggCollectUI = GameMain.GetInstance().mainCanvas.transform.Find("EggCollectUI").gameObject;
        someUIList.Add(eggCollectUI);

        // The only panel looked up under GameMenu instead of the canvas; the list stores its
        // GameObject, not the AccelerateUI component.
        accelerateUI = gameMenuUI.transform.Find("accelerateLayEgg").GetComponent<AccelerateUI>();
        someUIList.Add(accelerateUI.gameObject);
        signinUI = GameMain.GetInstance().mainCanvas.transform.Find("SignInUI").gameObject;
        someUIList.Add(signinUI);
        luckyTurntableUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableUI").gameObject;
        someUIList.Add(luckyTurntableUI);
        turntableCompleteUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableCompleteUI").gameObject;
        someUIList.Add(turntableCompleteUI);
        turntableRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableRecordUI").gameObject;
        someUIList.Add(turntableRecordUI);
        turntableHelpUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableHelpUI").gameObject;
        someUIList.Add(turntableHelpUI);
        turntableResetUI = GameMain.GetInstance().mainCanvas.transform.Find("TurntableResetUI").gameObject;
        someUIList.Add(turntableResetUI);
        friendUI = GameMain.GetInstance().mainCanvas.transform.Find("FriendUI").gameObject;
        someUIList.Add(friendUI);
        wXLoadingUI = GameMain.GetInstance().mainCanvas.transform.Find("WXLoadingUI").gameObject;
        someUIList.Add(wXLoadingUI);
        redPacketUI = GameMain.GetInstance().mainCanvas.transform.Find("RedPacketUI").gameObject;
        someUIList.Add(redPacketUI);
        receiveCompleteUI = GameMain.GetInstance().mainCanvas.transform.Find("ReceiveCompleteUI").gameObject;
        someUIList.Add(receiveCompleteUI);
        guideMask = GameMain.GetInstance().mainCanvas.transform.Find("GuideMask").gameObject;
        someUIList.Add(guideMask);
        accelerateTipsUI = GameMain.GetInstance().mainCanvas.transform.Find("AccelerateTipsUI").GetComponent<AccelerateTipsUI>();
        someUIList.Add(accelerateTipsUI.gameObject);
        howToPlayUI = GameMain.GetInstance().mainCanvas.transform.Find("HowToPlayUI").gameObject;
        someUIList.Add(howToPlayUI);
        privacyPolicyUI = GameMain.GetInstance().mainCanvas.transform.Find("PrivacyPolicyUI").gameObject;
        someUIList.Add(privacyPolicyUI);
        accountCancellationUI = GameMain.GetInstance().mainCanvas.transform.Find("AccountCancellationlUI").gameObject;
        someUIList.Add(accountCancellationUI);
        protectionGuidelinesUI = GameMain.GetInstance().mainCanvas.transform.Find("ProtectionGuidelinesUI").gameObject;
        someUIList.Add(protectionGuidelinesUI);
        userAgreementUI = GameMain.GetInstance().mainCanvas.transform.Find("UserAgreementUI").gameObject;
        someUIList.Add(userAgreementUI);
        withdrawUI = GameMain.GetInstance().mainCanvas.transform.Find("WithdrawUI").gameObject;
        someUIList.Add(withdrawUI);
        withdrawalsRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("WithdrawalsRecordUI").gameObject;
        someUIList.Add(withdrawalsRecordUI);
        taskUI = GameMain.GetInstance().mainCanvas.transform.Find("TaskUI").gameObject;
        someUIList.Add(taskUI);
        receiveUI = GameMain.GetInstance().mainCanvas.transform.Find("ReceiveUI").gameObject;
        someUIList.Add(receiveUI);
        // From here on the panels are not added to someUIList, so HasOpenSomeUI does not see the
        // task special, invite, share, buy-prop, error, success or fail panels, nor the game menu
        // itself.
        taskSpecialUI = GameMain.GetInstance().mainCanvas.transform.Find("TaskSpecialUI").gameObject;
        inviteUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteUI").gameObject;
        inviteRecordUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteRecordUI").gameObject;
        inviteHelpUI = GameMain.GetInstance().mainCanvas.transform.Find("InviteHelpUI").gameObject;
        shareUI = GameMain.GetInstance().mainCanvas.transform.Find("ShareUI").gameObject;
        buyPropUI = GameMain.GetInstance().mainCanvas.transform.Find("BuyPropUI").gameObject;
        errorInfoUI = GameMain.GetInstance().mainCanvas.transform.Find("ErrorInfoUI").gameObject;
        successUI = GameMain.GetInstance().mainCanvas.transform.Find("SuccessUI").gameObject;
        failUI = GameMain.GetInstance().mainCanvas.transform.Find("FailUI").gameObject;
    }
    /// <summary>
    /// Registers an interstitial-ad listener only when data has show_instl set to true. A flag that
    /// is present but false does nothing and logs nothing; a missing flag only logs. Each
    /// qualifying call invokes AddListener again. Example: with data {"show_instl":true} and pos P,
    /// a later PLAY_INSTER_AD event calls ShowInsterAd(P).
    /// </summary>
    public static void CheckAddListenerInsterAD(JSONObject data, string pos)
    {
        if (data.HasField("show_instl"))
        {
            if (data["show_instl"].b)
            {
                // The lambda captures pos and ignores the event payload res, so the ad position is
                // fixed when the listener is added.
                EventBus.GetInstance().AddListener(EventDef.PLAY_INSTER_AD, (res) =>
                {
                    SentManager.GetInstance().ShowInsterAd(pos);
                });
            }
        }
        else
        {
            Debug.Log("---------------CheckAddListenerInsterAD---no show_instl ");
        }
    }
    /// <summary>
    /// 一些界面列
    /// </summary>
    public bool HasOpenSomeUI()
    {
        // Uses activeSelf, the panel's own flag, so a panel switched on under an inactive parent
        // still counts; accelerateUI's object sits under gameMenuUI. Returns true at the first
        // active panel and false when none is active, including when the list is empty before
        // Init.
        foreach (var obj in someUIList)
        {
            if (obj.activeSelf)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 隐藏或显示主界面
    /// </summary>
    public void OpenMainUI()
    {
        // Toggles only mainUI. Unlike OpenHomeUI and CloseHomeUI, it leaves gameMenuUI,
        // currentMenuStatus and the home button sprite as they are.
        mainUI.SetActive(true);
    }
    public void CloseMainUI()
    {
        mainUI.SetActive(false);
    }
    /// <summary>
    /// 显示下边栏
    /// </summary>
    public void OpenLowBar()
    {
        lowBar.SetActive(true);
    }
    public void CloseLowBar()
    {
        lowBar.SetActive(false);
    }
    /// <summary>
    /// Closes whichever tab currentMenuStatus names; any value outside 0 to 3 closes nothing. The
    /// status is not reset here; the calling opener overwrites it.
    /// </summary>
    private void CloseCurrentMenu()
    {
        switch (currentMenuStatus)
        {
            case 0:
                CloseHomeUI();
                break;
            case 1:
                CloseTaskUI();
                break;
            case 2:
                CloseFriendUI();
                break;
            case 3:
                CloseWithdrawUI();
                break;
            default: break;
        }
    }
    public void OpenHomeUI()
    {
        // Example: with status 1, CloseTaskUI hides taskUI and restores the task button sprite,
        // then the home panels show and status becomes 0. Calling it while home is already open
        // closes and reopens the same panels.
        CloseCurrentMenu();
        gameMenuUI.SetActive(true);
        mainUI.SetActive(true);
        currentMenuStatus = 0;
        homePageBtn.sprite = homepagechoose;
    }
    public void CloseHomeUI()
    {
        // Hiding gameMenuUI also hides everything under it in the hierarchy, including the
        // accelerate panel.
        gameMenuUI.SetActive(false);
        mainUI.SetActive(false);
        homePageBtn.sprite = homepagenormal;
    }
    /// <summary>
    /// 朋友界面
    /// </summary>
    public void OpenFriendUI()
    {
        CloseCurrentMenu();
        friendUI.SetActive(true);
        // InitData is called on every open, after the panel is activated.
        friendUI.GetComponent<FriendUI>().InitData();
        currentMenuStatus = 2;
        // The friend tab is represented by the steal-egg button.
        stealEggBtn.sprite = stealeggbtnchoose;
    }
    public void CloseFriendUI()
    {
        friendUI.SetActive(false);
        stealEggBtn.sprite = stealeggbtnnormal;
    }

    /// <summary>
    /// 打开加速提示界面
    /// </summary>
    public void OpenAccelerateTipsUI(EggConfigInfo info)
    {
        // acc_tips_state picks one of three paths. did_close shows an interstitial ad at
        // PREEN_PAGE_JZAD_2 and calls InitUI without activating the panel here. not_open returns
        // at once, without InitUI. Any other value activates the panel, shows a flow ad at
        // PREEN_PAGE_HYPZZ_1 and then calls InitUI.
        if (info.acc_tips_state == (int)AccTipsPage.did_close)
        {
            SentManager.GetInstance().ShowInsterAd(AdPos.PREEN_PAGE_JZAD_2);
        }
        else  if(info.acc_tips_state == (int)AccTipsPage.not_open)
        {
            return;
        }
        else
        {
            accelerateTipsUI.gameObject.SetActive(true);
            SentManager.GetInstance().ShowFlowAd(AdPos.PREEN_PAGE_HYPZZ_1);
        }
        // Reached by both branches that do not return.
        accelerateTipsUI.InitUI(info);
    }
    public void CloseAccelerateTipsUI()
    {
        // Hides the flow ad position that the third branch of OpenAccelerateTipsUI shows;
        // HideFlowAd is called no matter which branch opened the panel.
        accelerateTipsUI.gameObject.SetActive(false);
        SentManager.GetInstance().HideFlowAd(AdPos.PREEN_PAGE_HYPZZ_1);
    }
    /// <summary>
    /// 偷蛋界面
    /// </summary>
    /// <param name="friendInfo">friendinfo</param>
    public void OpenStealEggUI(FriendInfo friendInfo)
    {
        // Activation comes before InitInfo here, the reverse of the panels below that are filled
        // first and shown after.
        stealUI.SetActive(true);
        stealUI.GetComponent<StealUI>().InitInfo(friendInfo);
    }
    public void CloseStealEggUI()
    {
        stealUI.SetActive(false);
    }
    public void OpenSignInUI()
    {
        signinUI.SetActive(true);
    }
    public void CloseSignInUI()
    {
        signinUI.SetActive(false);
    }
    public void OpenWithdrawUI()
    {
        // When GameMain's isApprove is true the call returns before CloseCurrentMenu, so the open
        // tab, the status and the sprites all stay unchanged.
        if (GameMain.GetInstance().isApprove)
        {
            return;
        }
        CloseCurrentMenu();
        withdrawUI.SetActive(true);
        currentMenuStatus = 3;
        withdrwaBtn.sprite = withdrawchoose;
    }
    public void CloseWithdrawUI()
    {
        withdrawUI.SetActive(false);
        withdrwaBtn.sprite = withdrawnormal;
    }
    /// <summary>
    /// 红包弹窗
    /// </summary>
    public void OpenRedPacketUI(UIParams uiParams = null, Enum.GrowState growState = Enum.GrowState.SPACE)
    {
        // Passes uiParams, null by default, to RedPacketUI.InitData after the panel is activated.
        redPacketUI.SetActive(true);
        redPacketUI.GetComponent<RedPacketUI>().InitData(uiParams);
    }

    //商城界面中红包
    public void OpenRedPacketUI(int index)
    {
        // Same as the overload above except that an int index goes to a different InitData
        // overload.
        redPacketUI.SetActive(true);
        redPacketUI.GetComponent<RedPacketUI>().InitData(index);
    }

    public void CloseRedPacketUI()
    {
        redPacketUI.SetActive(false);
    }
    public void OpenSettingUI()
    {
        settingUI.SetActive(true);
    }
    public void CloseSettingUI()
    {
        settingUI.SetActive(false);
    }
    public void OpenTaskUI()
    {
        // Same switching pattern as OpenHomeUI, ending with status 1 and the task button
        // highlighted.
        CloseCurrentMenu();
        taskUI.SetActive(true);
        currentMenuStatus = 1;
        taskBtn.sprite = taskbtnchoose;
    }
    public void CloseTaskUI()
    {
        taskUI.SetActive(false);
        taskBtn.sprite = taskbtnnormal;
    }
    public void OpenLoadingUI()
    {
        loadingUI.SetActive(true);

    }
    public void CloseLoadingUI()
    {
        loadingUI.SetActive(false);
    }
    public void OpenSuccessUI()
    {
        successUI.SetActive(true);
    }
    public void CloseSuccessUI()
    {
        successUI.SetActive(false);
    }
    public void OpenFailUI(JSONObject data)
    {
        failUI.SetActive(true);
    }
    public void CloseFailUI()
    {
        failUI.SetActive(false);
    }
    public float GetLoadingProgress()
    {
        // Both progress methods read or write the size of the first Scrollbar found under
        // loadingUI. Size runs from 0 to 1, so SetLoadingProgress(0.25f) makes the handle a
        // quarter of the track. Each call searches again; nothing is cached.
        return loadingUI.transform.GetComponentInChildren<Scrollbar>().size;
    }
    public void SetLoadingProgress(float p)
    {
        loadingUI.transform.GetComponentInChildren<Scrollbar>().size = p;
    }
    public void OpenLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(true);
    }
    public void CloseLuckyTurntableUI()
    {
        luckyTurntableUI.SetActive(false);
    }

    /// <summary>
    /// 打开砸蛋抽奖完成界面
    /// </summary>
    public void OpenTurntableCompleteUI(JSONObject rewardInfo, JSONObject plateItem)
    {
        // Fills the panel with the reward and plate data before it becomes visible, then shows a
        // flow ad at PREEN_PAGE_HYPZZ_2, which CloseTurntableCompleteUI hides.
        turntableCompleteUI.GetComponent<TurntableCompleteUI>().Init(rewardInfo, plateItem);
        turntableCompleteUI.SetActive(true);
        SentManager.GetInstance().ShowFlowAd(AdPos.PREEN_PAGE_HYPZZ_2);
    }
    public void CloseTurntableCompleteUI()
    {
        turntableCompleteUI.SetActive(false);
        SentManager.GetInstance().HideFlowAd(AdPos.PREEN_PAGE_HYPZZ_2);
    }
    public void OpenTurntableRecordUI()
    {
        turntableRecordUI.SetActive(true);
    }
    public void CloseTurntableRecordUI()
    {
        turntableRecordUI.SetActive(false);
    }
    public void OpenTurntableHelpUI()
    {
        turntableHelpUI.SetActive(true);

    }
    public void CloseTurntableHelp()
    {
        turntableHelpUI.SetActive(false);
    }
    public void OpenTurntableResetUI(bool canReset)
    {
        // Gives the panel canReset before activating it, in the same order as the complete panel.
        turntableResetUI.GetComponent<TurntableResetUI>().Init(canReset);
        turntableResetUI.SetActive(true);
    }
    public void CloseTurntableResetUI()
    {
        turntableResetUI.SetActive(false);
    }

    public void OpenInviteUI()
    {
        inviteUI.SetActive(true);
    }
    public void CloseInviteUI()
    {
        inviteUI.SetActive(false);
    }
    public void OpenInviteRecordUI()
    {
        inviteRecordUI.SetActive(true);
    }
    public void CloseInviteRecordUI()
    {
        inviteRecordUI.SetActive(false);
    }
    public void OpenInviteHelpUI(string avatarUrl, string inviteUrl)
    {
        inviteHelpUI.SetActive(true);
    }
    public void CloseInviteHelpUI()
    {
        inviteHelpUI.SetActive(false);
    }
    public void OpenShareUI(string avatarUrl, string inviteUrl)
    {
        shareUI.SetActive(true);
    }
    public void CloseShareUI()
    {
        shareUI.SetActive(false);
    }
    /// <summary>
    /// 特定任务弹窗
    /// </summary>
    public void OpenTaskSpecialUI(JSONObject taskInfo)
    {
        // Same isApprove gate as OpenWithdrawUI: when it is true, neither Init nor activation
        // happens.
        if (GameMain.GetInstance().isApprove)
        {
            return;
        }
        else
        {
            taskSpecialUI.GetComponent<TaskSpecialUI>().Init(taskInfo);
            taskSpecialUI.SetActive(true);
        }
    }

    public void CloseTaskSpecialUI()
    {
        taskSpecialUI.SetActive(false);
    }

    /// <summary>
    /// Holds the most recent toast clone so the next OpenToastUI can remove it; only one toast made
    /// by this method exists at a time.
    /// </summary>
    GameObject lastToastUI; 
    public void OpenToastUI(string msg, string title = "")
    {
        if(lastToastUI != null)
        {
            // DestroyImmediate removes the old toast in the same frame, before the new clone is
            // made, instead of at the end of the frame as Destroy would.
            GameObject.DestroyImmediate(lastToastUI);
        }
        // The clone is parented to the main canvas; title defaults to an empty string.
        lastToastUI = GameObject.Instantiate(toastUIPrf, GameMain.GetInstance().mainCanvas.transform);
        lastToastUI.GetComponent<ToastUI>().Init(msg, title);
    }
    /// <summary>
    /// Destroys only the object passed in and leaves lastToastUI unchanged; after that the field
    /// points to a destroyed object, which Unity's != null check treats as null.
    /// </summary>
    public void CloseToastUI(GameObject obj)
    {
        GameObject.Destroy(obj);
    }


    public void OpenReceiveCompleteUI(string receiveNum)
    {
        // Init receives the amount as a string before the panel is shown.
        receiveCompleteUI.GetComponent<ReceiveCompleteUI>().Init(receiveNum);
        receiveCompleteUI.SetActive(true);
    }
    public void CloseReceiveCompleteUI()
    {
        receiveCompleteUI.SetActive(false);
    }
    public void OpenBuyPropUI()
    {
        buyPropUI.SetActive(true);
    }
    public void CloseBuyPropUI()
    {
        buyPropUI.SetActive(false);
    }

    public void OpenErrorInfoUI(string msg)
    {
        errorInfoUI.SetActive(true);
    }
    public void CloseErrorInfoUI()
    {
        errorInfoUI.SetActive(false);
    }
    public void OpenUserAgreementUI()
    {
        userAgreementUI.SetActive(true);
    }
    public void CloseUserAgreementUI()
    {
        userAgreementUI.SetActive(false);
    }
    public void OpenPrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(true);
    }
    public void ClosePrivacyPolicyUI()
    {
        privacyPolicyUI.SetActive(false);
    }
    public void OpenProtectionGuidelinesUI()
    {
        // The flag is written on every open, not only the first, and before the panel is shown.
        PlayerPrefs.SetInt("showdProtocol", 1);
        protectionGuidelinesUI.SetActive(true);
    }
    public void CloseProtectionGuidelinesUI()
    {
        protectionGuidelinesUI.SetActive(false);
    }
    public void OpenWXLoadingUI()
    {
        wXLoadingUI.SetActive(true);
    }
    public void CloseWXLoadingUI()
    {
        wXLoadingUI.SetActive(false);
    }


    public void OpenAccelerateUI()
    {
        accelerateUI.gameObject.SetActive(true);
    }
    public void CloseAccelerateUI()
    {
        accelerateUI.gameObject.SetActive(false);
    }

    public void OpenEggCollectUI(UIParams _p = null, float multiple = 1)
    {
        Debug.Log("--------------OpenEggCollectUI collectNum ");
        // _p defaults to null and multiple to 1; both go straight to EggCollectUI.Init before the
        // panel is shown. The flow ad uses COLUMN_JLSP, the same position as OpenReceiveUI.
        eggCollectUI.GetComponent<EggCollectUI>().Init(_p, multiple);
        eggCollectUI.SetActive(true);
        SentManager.GetInstance().ShowFlowAd(AdPos.COLUMN_JLSP);
    }
    public void CloseEggCollectUI()
    {
        eggCollectUI.SetActive(false);
        // Hides the COLUMN_JLSP position, which OpenReceiveUI also shows.
        SentManager.GetInstance().HideFlowAd(AdPos.COLUMN_JLSP);
    }

    public void OpenReceiveUI(JSONObject jo, string uiType)
    {
        // Init gets the JSON data and the uiType string before activation, followed by the shared
        // COLUMN_JLSP flow ad.
        receiveUI.GetComponent<ReceiveUI>().Init(jo, uiType);
        receiveUI.SetActive(true);
        SentManager.GetInstance().ShowFlowAd(AdPos.COLUMN_JLSP);
    }
    public void CloseReceiveUI()
    {
        receiveUI.SetActive(false);
        // Hides the same COLUMN_JLSP position that the egg-collect panel uses.
        SentManager.GetInstance().HideFlowAd(AdPos.COLUMN_JLSP);
    }


    /// <summary>
    /// 玩法介绍界面
    /// </summary>
    public void OpenHowToPlayUI()
    {
        howToPlayUI.SetActive(true);
    }
    public void CloseHowToPlayUI()
    {
        howToPlayUI.SetActive(false);
    }

    /// <summary>
    /// 提现记录界面
    /// </summary>
    public void OpenWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(true);
    }
    public void CloseWithdrawalsRecordUI()
    {
        withdrawalsRecordUI.SetActive(false);
    }

    /// <summary>
    /// 账号注销界面
    /// </summary>
    public void OpenAccountCancellationUI()
    {
        accountCancellationUI.SetActive(true);
    }
    public void CloseAccountCancellationUI()
    {
        accountCancellationUI.SetActive(false);
    }

    /// <summary>
    /// Callback table used by the static Handlers helpers, with one Handlers entry per key.
    /// </summary>
    public Dictionary<string, Handlers> eventDictionary = new Dictionary<string, Handlers>();
    /// <summary>
    /// Bundles a success and a fail callback with optional request data. Its static members all go
    /// through GameCtrl.GetInstance(), so they need Init to have run.
    /// </summary>
    public class Handlers
    {

        string key;
        /// <summary>
        /// data and type are set only when AddStaticListener gets a non-null data; type comes from
        /// its "type" field when that field is present.
        /// </summary>
        public JSONObject data;
        public string type;
        public Action<string> successCallback;
        public Action<string> failCallback;
        public void Invoke(string data)
        {
            // Both Invoke and ErrorInvoke skip a null callback, so an entry without a fail
            // callback drops the error silently.
            if (successCallback != null)
            {
                successCallback(data);
            }
        }
        public void ErrorInvoke(string error)
        {
            if (failCallback != null)
            {
                failCallback(error);
            }
        }
        /// <summary>
        /// One-shot dispatch: calls the success callback with data (null by default), removes the
        /// key and reports whether it existed. Example: after AddStaticListener("k", cb),
        /// InvokeKeyAndRemove("k", "ok") calls cb("ok") and returns true; a second call returns
        /// false.
        /// </summary>
        public static bool InvokeKeyAndRemove(string key, string data = null)
        {
            Handlers events;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out events))
            {
                events.Invoke(data);
                // Removal comes after the callback. If the callback throws, the entry stays; if it
                // re-registers the same key, AddStaticListener sees the old entry and returns, and
                // this line then removes the key.
                GameCtrl.GetInstance().eventDictionary.Remove(key);
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Calls the success callback but keeps the entry, so repeated calls reach it again; an
        /// unknown key does nothing.
        /// </summary>
        public static void InvokeKey(string key, string data = null)
        {
            Handlers events;
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(key, out events))
            {
                events.Invoke(data);
            }
        }
        public static void RemoveListener(string key)
        {
            // Removing an unknown key does nothing, since Dictionary.Remove just returns false.
            GameCtrl.GetInstance().eventDictionary.Remove(key);
        }
        public static void AddStaticListener(string tempKey, Action<string> successCb, Action<string> failCb = null, JSONObject data = null)
        {

            Handlers events;
            // First registration wins: if tempKey is already present, the call returns and the new
            // callbacks are discarded, so a key has to be removed before it can be registered
            // again.
            if (GameCtrl.GetInstance().eventDictionary.TryGetValue(tempKey, out events))
            {
                return;
            }
            events = new Handlers();
            if (data != null)
            {
                events.data = data;
                if (data.HasField("type"))
                {
                    events.type = data["type"].str;
                }
            }
            events.key = tempKey;
            events.successCallback = successCb;
            events.failCallback = failCb;
            // Add cannot hit a duplicate key here because of the early return above.
            GameCtrl.GetInstance().eventDictionary.Add(tempKey, events);
        }
    }

}
