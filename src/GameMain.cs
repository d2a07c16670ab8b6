/*
 * Drives the main egg screen. Awake registers the singleton, finds the canvas and menu,
 * initializes the managers and subscribes to event-bus refresh events. Start runs a loading-bar
 * tween and posts a visit request. The visit reply stores the player info, then either requests
 * egg data from the server (tutorial done) or loads a bundled egg config and starts the help flow.
 * Egg-data replies pass through LoadEggsDataSuccessCallBack into RefreshGameData, which switches
 * between the laid-eggs and accelerate views, emits refresh events, completes the loading bar and
 * restarts the finger-hint and red-packet timers. gameData is the state all of these read.
 */
using System;
using System.Collections.Generic;
using Spine.Unity;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameMain : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so GetInstance returns null until a GameMain has awoken, and a later
    /// GameMain replaces an earlier one.
    /// </summary>
    private static GameMain instance;
	private Camera mainCamera;

    [HideInInspector]
	public Canvas mainCanvas;

    [HideInInspector]
	public GameObject gameMenu;

    public Text redPacketText;

    /// <summary>
    /// Divider rects placed by SetLinePos; there must be at least as many entries as the offset
    /// array it picks.
    /// </summary>
    public RectTransform[] lines;

    [HideInInspector]
    private List<Egg> ripeEggList = new List<Egg>();

    /// <summary>
    /// Slot views filled by index in RefreshEggs; NoticeFinger also indexes it with an egg's pos
    /// value.
    /// </summary>
    public Egg[] eggArray;

    public RandomRewardBtn[] randomRewardArr;

    public GameObject eggArrObj;

    public Slider energySlider;

    public Text layProgressText;
    public GameObject accelerateLayEggObj;

    public GameObject taskRedDot;
    public GameObject hand;
    public Transform energyTrans;

    public GameObject chickenText;
    private int taskRedDotNum = 0;
    GameData gameData = new GameData();
    List<TaskInfo> itemList = new List<TaskInfo>();

    SentManager SentManager;

    /// <summary>
    /// Anchored x offsets for the divider lines, where array n holds n offsets; GetLineArr maps a
    /// grid count to the array with one fewer entry, e.g. grid 4 gives line3 with three offsets.
    /// </summary>
    private float[] line1 = new float[] { -5.1f };
    private float[] line2 = new float[] { -91.6f, 77.8f };
    private float[] line3 = new float[] { -131f, -5.1f, 121.5f };
    private float[] line4 = new float[] { -158f, -56f, 47f, 148f };
    private float[] line5 = new float[] { -173f, -91f, -5.1f, 79.4f, 164f };
    private float[] line6 = new float[] { -184.8f, -114.9f, -42.4f, 31.7f, 104f, 174.6f };

    public string Version
    {
        get;
        internal set;
    }

    [HideInInspector]
    public bool isCompleteNoviceGuide = false;
    [HideInInspector]
    public bool isApprove;
    [HideInInspector]
    public int laytime;
    private int refreshUINum;
    public GameData GetGameData()
    {
        return gameData;
    }
    public static GameMain GetInstance()
    {
        return instance;
    }

    private void Awake()
    {
        // The instance is assigned first so that the REFRESH_ALL_UI listener below can reach this
        // object through GetInstance.
        instance = this;
        mainCamera = Camera.main;
        // 获取 对象
        mainCanvas = GameObject.Find("MainCanvas").GetComponent<Canvas>();
		gameMenu = mainCanvas.transform.Find("GameMenu").gameObject;

        // 审核状态控制
        isApprove = true;
		isLogin = true;
        GetComponent<GameCtrl>().Init();
        // 初始化 加速管理器
        AccelerateManager.GetInstance();
        CashDataManager.GetInstance();
        TurntableDataManager.GetInstance();
        SentManager = GameObject.Find("SentManager").GetComponent<SentManager>();
        SentManager.Init();
        GameCtrl.GetInstance().mainUI.SetActive(true);
        GameCtrl.GetInstance().stealUI.SetActive(false);

        EventBus.GetInstance().AddListener(EventDef.LOAD_TASK_DATA_SUCCESS, OnLoadTaskDataSuccess);
        // Calls RefreshAllUI with its defaults, so no egg data is reparsed and the refresh runs
        // after a zero delay.
        EventBus.GetInstance().AddListener(EventDef.REFRESH_ALL_UI, (object p) => {
            GetInstance().RefreshAllUI();
        });
        EventBus.GetInstance().AddListener(EventDef.REFRESH_LAY_EGG_STATE, RefreshLayEggState);
        EventBus.GetInstance().AddListener(EventDef.NOTICE_IS_PLAY, RefreshNoticePlay);
        DataManager.GetInstance();
        DataManager.GetErrorData("20000");
    }

    public bool isLogin;
    public GameObject accelerateVideoGuideBtn;
    public GameObject multipleGetRewardGuideBtn;
    public GameObject RedPacketSureGuideBtn;
    public RedPacket redPacketData;
    public SkeletonAnimation skeletonAnimation;


    /// <summary>
    /// Shows the remaining grow time as a percentage done, computed as (1 - egg_now_grow_time /
    /// egg_grow_time) * 100 and rounded to a whole number by the {0:0} format; a non-positive
    /// remaining time shows 100%. The slider takes the same fraction without a percentage.
    /// </summary>
    public void RefreshLayProgress()
    {
        if (gameData.gameConfig.egg_now_grow_time <=0)
        {
            layProgressText.text = 100 + "%";
        }
        else
        {
            layProgressText.text = string.Format("{0:0}", (1 - gameData.gameConfig.egg_now_grow_time / gameData.gameConfig.egg_grow_time) * 100) + "%";
        }
        energySlider.value = (1 - gameData.gameConfig.egg_now_grow_time / gameData.gameConfig.egg_grow_time);
    }
    /// <summary>
    /// Listener for REFRESH_LAY_EGG_STATE, which RefreshGameData emits; the argument is ignored and
    /// is_layed alone picks the visible view.
    /// </summary>
    private void RefreshLayEggState(object obj)
    {
        if (gameData.gameConfig.is_layed)
        {
            energySlider.gameObject.SetActive(false);
            accelerateLayEggObj.SetActive(false);
            eggArrObj.SetActive(true);

        }
        else
        {
            energySlider.gameObject.SetActive(true);
            accelerateLayEggObj.SetActive(true);
            eggArrObj.SetActive(false);
        }
    }

    void Start()
    {
        // The bar fills from 0 to 1 over five seconds as a placeholder; SetAndroidConfig later
        // cancels this tween and completes the bar in 0.4 seconds.
        GameCtrl.GetInstance().OpenLoadingUI();
        LeanTween.value(GameCtrl.GetInstance().loadingUI, 0, 1f, 5).setOnUpdate((float val) => {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        });

        Time.timeScale = 1;
        //不灭屏
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        //设置帧率
        Application.targetFrameRate = 60;
        ShowOrHideChickenText(true);
        ShowEggSwayAnima();
        HelpUI.GetInstance();
        // The visit payload combines fixed device fields with the uid and token that
        // OnCallBackVisitSuccess saved to PlayerPrefs, so a later launch resends the previous
        // session's values.
        var data = new JSONObject();
        data.AddField("aaid", "");
        data.AddField("api_level", "29");
        data.AddField("app_id", "common");
        data.AddField("app_name", "owner");
        data.AddField("brand", "HUAWEI");
        data.AddField("carrior", 0);
        data.AddField("channel", "common");
        data.AddField("device_id", "68becc942abfac32");
        data.AddField("device_type", 1);
        data.AddField("dpi", 0);
        data.AddField("geo_type", 0);
        data.AddField("imei", "");
        data.AddField("imei1", "");
        data.AddField("is_b", 0);
        data.AddField("is_c", 0);
        data.AddField("is_d", 0);
        data.AddField("is_r", 0);
        data.AddField("is_u", 1);
        data.AddField("mac", "FC:AB:90:BE:96:8B");
        data.AddField("model", "VOG-AL00");
        data.AddField("network", "wifi");
        data.AddField("network_type", 0);
        data.AddField("oaid", "efffccb4-feff-fa0a-97f7-7b5f5bf70e72");
        data.AddField("orientation", 1);
        data.AddField("os", "android");
        data.AddField("os_version", "10");
        data.AddField("pixel", "1080x2265");
        data.AddField("stage", 0);
        data.AddField("support_redirect", 1);
        data.AddField("uid", PlayerPrefs.GetString("uid"));
      data.AddField("token", PlayerPrefs.GetString("token"));
        data.AddField("vaid", "");
        data.AddField("version_code", 1);
        data.AddField("version_init", 0);
        data.AddField("version_name", "1.0");
        // On failure only a toast is shown; the loading screen closes only on paths that reach
        // SetAndroidConfig.
        SentManager.GetInstance().PostRequest(Constant.VISIT, data,success:OnCallBackVisitSuccess, fail: (string error) => {
            GameCtrl.GetInstance().OpenToastUI(error);
        });
      
      
        
    }

    /// <summary>
    /// Turns each element of a JSON array into a TaskInfo with state 0 and appends it to itemList,
    /// so parsing the same JSON twice duplicates the tasks.
    /// </summary>
    public void ParseItemJson(string itemsJson)
    {
        JSONObject json = new JSONObject(itemsJson);
        foreach (var tempjson in json.list)
        {
            TaskInfo task = new TaskInfo();
            task.taskTitle = tempjson["name"].ToString();
            task.reward = tempjson["reward"]["pay_ticket"].ToInt();
            task.taskState = 0;
            itemList.Add(task);
        }
    }

    /// <summary>
    /// Stores the player info and saves uid and token for the next Start; is_tutorial decides
    /// between the server path and the local guide path.
    /// </summary>
    void OnCallBackVisitSuccess(JSONObject obj)
    {
        Debug.Log("visit 成功");
        gameData.playerInfo = JsonUtility.FromJson<GameData.PlayerInfo>(obj["data"].ToString());
        isCompleteNoviceGuide = GetGameData().playerInfo.is_tutorial;
        PlayerPrefs.SetString("uid", GetGameData().playerInfo.uid);
        PlayerPrefs.SetString("token", GetGameData().playerInfo.token);
        if (isCompleteNoviceGuide)
        {
            SentEggInfo();
        }
        else
        {
            HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep1);
            accelerateLayEggObj.SetActive(true);
            eggArrObj.SetActive(false);
            // On the guide path, gameConfig comes from the bundled Data/eggData resource instead
            // of the server, and RefreshGameData is not called here, so egg slots stay unfilled
            // until GuideChangeChickenState.
            TextAsset ta = Resources.Load<TextAsset>("Data/eggData");
            JSONObject eggDatajson = new JSONObject(ta.text);
            gameData.gameConfig = JsonUtility.FromJson<GameData.GameConfig>(eggDatajson["data"].ToString());
            LoadClientConfig();
        }
    }

    public void SentEggInfo()
    {
        var data = new JSONObject();
        data.AddField("token", GetGameData().playerInfo.token);
        data.AddField("uid", GetGameData().playerInfo.uid);
        data.AddField("ip", "192.168.1.1");
        SentManager.GetInstance().PostRequest(Constant.CHICKEN, data, success: LoadEggsDataSuccessCallBack, fail: (string error) => {
            GameCtrl.GetInstance().OpenToastUI(error);
        });
    }
    /// <summary>
    /// Applies the reply before running the optional action, so the action sees the updated
    /// gameData.
    /// </summary>
    public void CallBackMature(JSONObject jo, Action action)
    {
        LoadEggsDataSuccessCallBack(jo);
        if (action != null)
        {
            action();
        }
    }

    /// <summary>
    /// Accepts three reply shapes. With code 0, it parses "data" and updates the red-packet total.
    /// With another code, it still tries "data" and only logs parse errors. Without a code field,
    /// it parses "game" if present. A reply with neither field is ignored.
    /// </summary>
    void LoadEggsDataSuccessCallBack(JSONObject jo)
    {
        Debug.Log("----------------- LoadEggsDataSuccessCallBack " + jo);
        if (jo.HasField("code"))
        {
            int statusCode = jo["code"].ToInt();
            if (statusCode == 0)
            {
                gameData.gameConfig = JsonUtility.FromJson<GameData.GameConfig>(jo["data"].ToString());
                RefreshGameData();
                redPacketText.text = gameData.gameConfig.total_packet.ToString();
            }
            else
            {
                try
                {
                    gameData.gameConfig = JsonUtility.FromJson<GameData.GameConfig>(jo["data"].ToString());
                    RefreshGameData();
                }
                catch (Exception error) { Debug.LogError("LoadEggsDataSuccessCallBack" + error); }
                
            }
        }
        else
        {
            if (jo.HasField("game"))
            {
                gameData.gameConfig = JsonUtility.FromJson<GameData.GameConfig>(jo["game"].ToString());
                RefreshGameData();
            }
        }
    }

    /// <summary>
    /// gameConfig must already be set, since every branch below reads it.
    /// </summary>
    void RefreshGameData()
    {
        if (gameData.gameConfig.is_layed)
        {
            eggArrObj.SetActive(true);
            accelerateLayEggObj.SetActive(false);
            RefreshEggs(gameData.gameConfig.eggs);
        }
        else
        {
            eggArrObj.SetActive(false);
            accelerateLayEggObj.SetActive(true);
            GameCtrl.GetInstance().accelerateUI.Init(gameData.gameConfig);
        }
        // isLogin is set true in Awake, so in practice this runs whenever the tutorial is done.
        if (isCompleteNoviceGuide && isLogin)
        {
            AccelerateManager.GetInstance().InitCurEggConfigInfo(isLogin);
        }
        EventBus.GetInstance().Emit(EventDef.REFRESH_LAY_EGG_STATE);
        EventBus.GetInstance().Emit(EventDef.REFRESH_MONEY_COUNT);
        // LoadClientConfig leads straight to SetAndroidConfig, so every refresh also re-runs the
        // loading-bar finish and schedules HideLoadingUI.
        LoadClientConfig();
        // Passing false resets the hint countdown (when the main menu is showing) and hides the
        // finger.
        RefreshNoticePlay(false);
        SetWindFallTimeInterval();

    }

    // 新手引导完成的 尴尬验证
    public void GuideShowEgg()
    {
        // Plays animation2, then after one second switches to the egg view and advances help to
        // step 3; Invoke looks the method up by its string name, so renaming
        // GuideChangeChickenState breaks this call.
        skeletonAnimation.AnimationName = "animation2";
        Invoke("GuideChangeChickenState", 1f);
    }
    void GuideChangeChickenState()
    {
        eggArrObj.SetActive(true);
        accelerateLayEggObj.SetActive(false);
        skeletonAnimation.AnimationName = "animation";
        RefreshGameData();
        HelpUI.GetInstance().CheckHelp(HelpUI.HelpState.HelpStep3);
    }

    // 正常成熟的  验证

    public void ChangeChickenState()
    {
        // Swaps the chicken animation the same way as GuideShowEgg but leaves views and data
        // alone.
        skeletonAnimation.AnimationName = "animation2";
        LeanTween.delayedCall(1f, () =>
        {
            skeletonAnimation.AnimationName = "animation";
        });
    }

    private void ShowEggSwayAnima()
    {
        
        // The repeat never ends (setRepeat(-1)), and the call has no owner object, so
        // LeanTween.cancel(gameObject) in RefreshAllUI does not stop it.
        LeanTween.delayedCall(5f, () =>
         {
             if (ripeEggList.Count>0)
             {
                Constant.StartSwayAnimation(ripeEggList[UnityEngine.Random.Range(0,ripeEggList.Count)].effect1);
             } 
           
         }).setRepeat(-1);
    }


    /// <summary>
    /// Cancels tweens on the egg's effect first so that a sway started by ShowEggSwayAnima stops;
    /// Remove does nothing for an egg not in the list.
    /// </summary>
    public void RemoveRipeEggList(Egg tempEgg)
    {
        if (tempEgg.effect1 != null)
        {
           LeanTween.cancel(tempEgg.effect1);
        }
        ripeEggList.Remove(tempEgg);
    }
    public void AddRipeEggList(Egg tempEgg)
    {
        ripeEggList.Add(tempEgg);
    }

    void OnLoadTaskDataSuccess(object obj)
    {
    }

    //刷新所有UI
    public void RefreshAllUI(JSONObject treeDataJo = null, float dTime = 0)
    {
        // Cancelling first collapses repeated calls into the last one, e.g. calls at 0 s and 0.5 s
        // with dTime 1 run once at 1.5 s; it also cancels any other tween owned by this
        // GameObject.
        LeanTween.cancel(gameObject);
        LeanTween.delayedCall(gameObject, dTime, () => {
            if (treeDataJo != null)
            {
                LoadEggsDataSuccessCallBack(treeDataJo);

            }
            EventBus.GetInstance().Emit(EventDef.REFRESH_CASH_DATA);
            EventBus.GetInstance().Emit(EventDef.REFRESH_TASK_DATA);
            EventBus.GetInstance().Emit(EventDef.REFRESH_TURNTABLE_DATA);
            // When no slot holds anything, new egg data is requested from the server.
            if(isAllSpace()){
                SentEggInfo();
            }
        });
    }

    /// <summary>
    /// Stops at the first slot that is not SPACE; an empty egg list counts as all space and returns
    /// true.
    /// </summary>
    private bool isAllSpace()
    {
        bool allSpace = true;
        for (int i = 0; i < gameData.gameConfig.eggs.Count; i++)
        {
            if (gameData.gameConfig.eggs[i].egg_type != (int)Enum.GrowState.SPACE)
            {
                allSpace = false;
                break;
            }
        }
        return allSpace;
    }


    // 刷新鸡蛋数据
    public void RefreshEggs(List<GameData.EggItem> eggs)
    {
        // Pairs slots with eggs by index, so eggs needs at least eggArray.Length entries.
        for (int i = 0; i < eggArray.Length; i++)
        {
            eggArray[i].InitData(eggs[i]);
        }
    }

    // 红包 跳动动画
    public void PlayCoinNumTextJumpAnimation(int addNum, Action onComplete = null)
    {
        // The red-packet text must hold a plain integer, because it is parsed as the starting
        // value.
        NumTextJumpAnimation(redPacketText, int.Parse(redPacketText.text), addNum, onComplete);
    }

    /// <summary>
    /// Counts the text from lastNum to lastNum + addNum over one second, truncating to int, while
    /// bouncing it up 8 units. The bounce count is addNum capped at 10, each taking 1/count
    /// seconds: addNum 3 gives three bounces of about 0.33 s, and addNum 25 gives ten bounces of
    /// 0.1 s.
    /// </summary>
    public void NumTextJumpAnimation(Text tempText, decimal lastNum, decimal addNum, Action onComplete = null)
    {
        decimal sumNum = addNum + lastNum;
        int count = (int)addNum;
        if(count> 10)
        {
            count = 10;
        }
        float animaTime = 1f;
        LeanTween.cancel(tempText.gameObject);
        LeanTween.value(tempText.gameObject, (float f) =>
        {
            tempText.text = ((int)f).ToString();
        }, (float)lastNum, (float)sumNum, animaTime).setOnComplete(() =>
        {
            if (onComplete != null)
            {
                onComplete();
            }
        });

        Vector3 tempV = tempText.transform.localPosition;
        // The bounce starts from local y 0, and completion restores that position, whatever y the
        // text had before.
        tempV.y = 0f;
        LeanTween.moveLocalY(tempText.gameObject, tempV.y + 8f, animaTime / count).setRepeat(count).setOnComplete(() =>
        {
            tempText.transform.localPosition = tempV;
        });
    }


    // 设置 滑动条 开始值
    public void SetSliderValue(float value)
    {
        energySlider.value = value;
    }

    // 滑动条 运行
    public void EnergySliderRun(float addValue, float animaTime)
    {
        // Cancelling first stops an earlier fill from fighting this one; the new tween starts from
        // the slider's current value.
        LeanTween.cancel(energySlider.gameObject);
        LeanTween.value(energySlider.gameObject, (float f) => {
            energySlider.value = f;
        }, energySlider.value, energySlider.value + addValue, animaTime).setOnComplete(()=> {

        });
    }
    private void LoadClientConfig()
    { 

        ClientConfigCallback();

    }

    /// <summary>
    /// The JSON argument is ignored; control goes straight to SetAndroidConfig.
    /// </summary>
    public void ClientConfigCallback(JSONObject jo = null)
    {
        //跳过客户端开关加载

        SetAndroidConfig();
    }

    public void SetAndroidConfig(JSONObject jo = null)
    {
        // Replaces the five-second placeholder tween with a 0.4-second finish from the current
        // progress, matching the HideLoadingUI delay below.
        LeanTween.cancel(GameCtrl.GetInstance().loadingUI);
        LeanTween.value(GameCtrl.GetInstance().loadingUI, GameCtrl.GetInstance().GetLoadingProgress(), 1f, 0.4f).setOnUpdate((float val) => {
            GameCtrl.GetInstance().SetLoadingProgress(val);
        });
        GameCtrl.GetInstance().mainUI.GetComponent<MainUI>().SetActiveObjByApprove();
        Invoke("HideLoadingUI", 0.4f);
    }

    void HideLoadingUI()
    {
        GameCtrl.GetInstance().CloseLoadingUI();
    }


    /// <summary>
    /// Grid values 2 to 7 map to line1 to line6; any other value returns null.
    /// </summary>
    private float[] GetLineArr(int grid)
    {
        float[] lineArr = null;
        switch (grid)
        {
            case 2:
                lineArr = line1;
                break;
            case 3:
                lineArr = line2;
                break;
            case 4:
                lineArr = line3;
                break;
            case 5:
                lineArr = line4;
                break;
            case 6:
                lineArr = line5;
                break;
            case 7:
                lineArr = line6;
                break;
        }
        return lineArr;
    }


    public void SetLinePos()
    {
        for (int i = 0; i < lines.Length; i++)
        {
            lines[i].gameObject.SetActive(false);
        }
        // The grid is fixed at 3, so after hiding every line, only two are shown, at x -91.6 and
        // 77.8 with y 2.2.
        float[] lineArr = GetLineArr(3);
        for (int i = 0; i < lineArr.Length; i++)
        {
            lines[i].gameObject.SetActive(true);
            lines[i].anchoredPosition = new Vector2(lineArr[i], 2.2f);
        }
    }
    /// <summary>
    /// Seconds TimeDown counts before the hint finger appears.
    /// </summary>
    int noticeTime = 5;
    /// <summary>
    /// Acts only after the tutorial. A false or null argument (Convert.ToBoolean(null) is false)
    /// hides the finger but resets the count to 5 only while the main menu is open. The repeating
    /// TimeDown is cancelled before being restarted, so it never runs twice per second.
    /// </summary>
    public void RefreshNoticePlay(object obj)
    {
        if (isCompleteNoviceGuide)
        {
            if (!Convert.ToBoolean(obj))
            {
                if (GameCtrl.GetInstance().currentMenuStatus == 0 && GameCtrl.GetInstance().mainUI.activeSelf)
                {
                    noticeTime = 5;
                }

                FingerShowOrHide(false);
            }
            if (IsInvoking("TimeDown"))
            {
                CancelInvoke("TimeDown");
            }
            InvokeRepeating("TimeDown", 1f, 1f);
        }
    }
    public bool notiveIsPlay = false;
    void TimeDown()
    {
        // GetIndex returns -1 when no egg is ready, which pauses the countdown.
        if ( GetIndex() == -1)
        {
            return;
        }

        // The finger triggers only when the count hits exactly 0; after that it goes negative, so
        // the hint shows once until RefreshNoticePlay resets it.
        noticeTime--;
        notiveIsPlay = false;
        if (noticeTime == 0)
        {
            NoticeFinger();
        }

    }

    void NoticeFinger()
    {
        // GetIndex is called again here and may pick a different random egg than the one TimeDown
        // checked; the returned pos indexes eggArray.
        if (GameCtrl.GetInstance().currentMenuStatus == 0 && GameCtrl.GetInstance().mainUI.activeSelf&& gameData.gameConfig != null &&  gameData.gameConfig.is_layed)
        {
            int index = GetIndex();
            hand.transform.position = eggArray[index].transform.position;
            FingerShowOrHide(true);
            PlayFingerAnimation();
        }
    }

    /// <summary>
    /// Picks a random egg of type 0 or 1 and returns its slot position, or -1 if there is none.
    /// </summary>
    int GetIndex()
    {
        int index = -1;
        List<GameData.EggItem> eggs = new List<GameData.EggItem>();
        for (int i = 0; i < gameData.gameConfig.eggs.Count; i++)
        {
            if (gameData.gameConfig.eggs[i].egg_type == (int)Enum.GrowState.NORMALEGG||gameData.gameConfig.eggs[i].egg_type == (int)Enum.GrowState.GOLDEGG)
            {
                eggs.Add( gameData.gameConfig.eggs[i]);
            }
        }
        if (eggs.Count!=0)
        {
            index = eggs[UnityEngine.Random.Range(0,eggs.Count)].pos;
        }
       
        return index;
    }

    /// <summary>
    /// Hiding shrinks the hand over 0.2 seconds, then cancels every hand tween, including the
    /// PlayFingerAnimation loop, and forces scale zero.
    /// </summary>
    void FingerShowOrHide(bool isShow)
    {
        if (isShow)
        {
            LeanTween.scale(hand, Vector3.one, 0.2f);
        }
        else
        {
            LeanTween.scale(hand, Vector3.zero, 0.2f);
            LeanTween.delayedCall(0.2f, () => {
                LeanTween.cancel(hand);
                hand.transform.localScale = Vector3.zero;
            });
        }
    }
    /// <summary>
    /// Grows the hand to 1.2 and back over one second each, then calls itself, looping until the
    /// hand's tweens are cancelled.
    /// </summary>
    void PlayFingerAnimation()
    {
        LeanTween.cancel(hand);
        LeanTween.scale(hand, Vector3.one * 1.2f, 1f).setOnComplete(() => {
            LeanTween.scale(hand, Vector3.one, 1f).setOnComplete(() => {
                PlayFingerAnimation();
            });
        });
    }

    int windFallTimeInterval = 0;
    /// <summary>
    /// Needs the tutorial done and isApprove false. It keeps at most one pending ShowRedPacket by
    /// cancelling any earlier one, then schedules a single call after Constant.WindFallTimeInterval
    /// seconds.
    /// </summary>
    public void SetWindFallTimeInterval()
    {
        if (isCompleteNoviceGuide && !isApprove)
        {
            windFallTimeInterval = Constant.WindFallTimeInterval;
            if (IsInvoking("ShowRedPacket"))
            {
                CancelInvoke("ShowRedPacket");
            }
            Invoke("ShowRedPacket", windFallTimeInterval);
        }
    }

    /// <summary>
    /// Runs once per scheduling; RefreshGameData schedules it again through
    /// SetWindFallTimeInterval.
    /// </summary>
    void ShowRedPacket()
    {
        Debug.Log("显示红包面板");
        GameCtrl.GetInstance().OpenRedPacketUI(1);
    }
    public void ShowOrHideChickenText(bool isShow)
    {
        chickenText.SetActive(isShow);
    }

    public struct RedPacket
    {
        public int next_stage;
        public int type;
        public int reward_count;
        public int reward_times;
    }
}
