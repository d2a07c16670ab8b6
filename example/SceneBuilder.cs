// The host's part of the game that the Unity scene holds in a real build: the objects the scripts
// look up by name, the references their public fields hold and the prefabs they instantiate.
// Art and sound are blank placeholders named after the field they fill.
using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using Spine.Unity;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class SceneBuilder
{
    /// <summary>
    /// Inactive root that holds every prefab template. Prefab&lt;T&gt; parents to it, so Build must
    /// set it before the first Prefab call.
    /// </summary>
    static Transform prefabs;

    /// <summary>
    /// Every object gets a RectTransform first and then the listed types. SetParent with false
    /// keeps local values, a null parent makes a scene root, and SetActive runs only after all
    /// components are added.
    /// </summary>
    static GameObject Node(Transform parent, string name, bool active = true, params Type[] types)
    {
        var go = new GameObject(name, new[] { typeof(RectTransform) }.Concat(types).ToArray());
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(Transform parent, string name, bool active = true) where T : Component
    {
        return Node(parent, name, active, typeof(T)).GetComponent<T>();
    }

    static Button Btn(Transform parent, string name)
    {
        // The Image sits beside the Button, and GameCtrl's four tab fields later read it back with
        // GetComponent<Image>.
        return Node(parent, name, true, typeof(Image), typeof(Button)).GetComponent<Button>();
    }

    /// <summary>Gives each unset public reference field of c a placeholder named after the field:
    /// a child object (with the component the field asks for) or a blank asset.</summary>
    static T Fill<T>(T c, Transform parent = null) where T : Component
    {
        // Reads only public instance fields, so references already assigned by hand before Fill
        // are kept, and everything else gets a placeholder.
        foreach (var f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            // Fields marked HideInInspector are skipped. So are fields declared in the assembly
            // that holds GameObject, which leaves only the scripts' own fields.
            if (f.IsDefined(typeof(HideInInspector)) || f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
            object v = f.GetValue(c);
            // A field is left alone when it holds a Unity object that tests true or a non-empty
            // collection. Empty lists from field initializers are still filled. Strings and value
            // types reach Make, which returns null for them, so they stay as they were.
            if ((v is UnityEngine.Object o && o) || (v is ICollection list && list.Count > 0)) continue;
            // Placeholders become children of the component's own object unless a parent is given;
            // GameMain passes gameMenu.
            object made = Make(f.FieldType, parent ?? c.transform, f.Name);
            if (made != null) f.SetValue(c, made);
        }
        return c;
    }

    /// <summary>
    /// The first matching case wins. GameObject gives a bare node, Button gives a node with an
    /// Image, and Transform or RectTransform gives a node's transform. Any other Component gets its
    /// own node, and any other Unity object becomes a blank instance named after the field.
    /// </summary>
    static object Make(Type t, Transform parent, string name)
    {
        if (t == typeof(GameObject)) return Node(parent, name);
        if (t == typeof(Button)) return Btn(parent, name);
        if (t == typeof(Transform) || t == typeof(RectTransform)) return Node(parent, name).transform;
        if (typeof(Component).IsAssignableFrom(t)) return Node(parent, name).AddComponent(t);
        if (typeof(UnityEngine.Object).IsAssignableFrom(t))
        {
            var asset = (UnityEngine.Object)Activator.CreateInstance(t);
            asset.name = name;
            return asset;
        }
        // Takes the element type of an array or the first type argument of a generic. A
        // List<AudioClip> gives AudioClip; int or string gives null.
        Type e = t.IsArray ? t.GetElementType() : t.IsGenericType ? t.GetGenericArguments()[0] : null;
        // Only collections of non-component Unity objects are built, so arrays or lists of
        // components stay unset.
        if (e == null || !typeof(UnityEngine.Object).IsAssignableFrom(e) || typeof(Component).IsAssignableFrom(e)) return null;
        // Makes five elements named after the field plus an index; bgmArray gives bgmArray0
        // through bgmArray4.
        var items = Enumerable.Range(0, 5).Select(i => Make(e, parent, name + i)).ToArray();
        // An array is made with exactly five slots. A list type is created through its
        // parameterless constructor and filled through IList.Add.
        var made = t.IsArray ? Array.CreateInstance(e, 5) : (IList)Activator.CreateInstance(t);
        for (int i = 0; i < 5; i++)
        {
            if (made is Array a) a.SetValue(items[i], i); else ((IList)made).Add(items[i]);
        }
        return made;
    }

    static T Prefab<T>(string name) where T : Component
    {
        // The template lives under the inactive Prefabs root, and its own placeholders become its
        // children.
        return Fill(Add<T>(prefabs, name));
    }

    static T Panel<T>(Transform canvas, string name, bool active = false) where T : Component
    {
        var go = Node(canvas, name, active);
        // A RectTransform panel returns the one Node already added instead of adding a second.
        return typeof(T) == typeof(RectTransform) ? go.GetComponent<T>() : (T)go.AddComponent(typeof(T));
    }

    /// <summary>Builds the scene; EngineHost.LoadScene then wakes it.</summary>
    public static void Build()
    {
        // GameMain has no parent and no RectTransform. Its scripts are added last because they
        // take references to objects built below.
        var main = new GameObject("GameMain");
        prefabs = Node(null, "Prefabs", false).transform;
        var canvas = Node(null, "MainCanvas", true, typeof(Canvas)).transform;
        Add<SentManager>(null, "SentManager");
        Add<EventSystem>(null, "EventSystem");
        Add<Camera>(null, "Main Camera");

        // 游戏菜单: laying panel, egg slots, chicken
        var gameMenu = Node(canvas, "GameMenu").transform;
        var eggArray = Node(gameMenu, "eggArray", false).transform;
        var eggs = Enumerable.Range(0, 6).Select(i =>
        {
            var slot = Node(eggArray, "egg" + i, true, typeof(Image), typeof(Button), typeof(Egg));
            // Lays the six slots out as three columns and two rows: i % 3 picks the column and i /
            // 3 the row. For example, egg4 sits at (0, -100) and egg5 at (150, -100).
            slot.transform.localPosition = new Vector3(-150 + 150 * (i % 3), 100 - 200 * (i / 3));
            return Fill(slot.GetComponent<Egg>());
        }).ToArray();
        var accelerateUI = Panel<AccelerateUI>(gameMenu, "accelerateLayEgg", true);
        // Assigned before Fill so the button keeps this name, its Image and the
        // ButtonClickInterval added next.
        accelerateUI.accelerateVideoBtn = Btn(accelerateUI.transform, "accelerateVideoBtn");
        accelerateUI.accelerateVideoBtn.gameObject.AddComponent<ButtonClickInterval>();
        Fill(accelerateUI);
        var energySlider = Add<Slider>(gameMenu, "energySlider");

        // 下边栏
        var lowBar = Node(canvas, "lowBar").transform;
        var mainUI = Panel<MainUI>(canvas, "MainUI", true);
        // The four tab buttons are parented to lowBar, not to MainUI, so lowBar can be shown apart
        // from the MainUI panel.
        mainUI.homePageBtn = Btn(lowBar, "homePageBtn");
        mainUI.taskBtn = Btn(lowBar, "taskBtn");
        mainUI.cashOutBtn = Btn(lowBar, "cashOutBtn");
        mainUI.stealEggBtn = Btn(lowBar, "stealEggBtn");
        mainUI.lowBar = lowBar.gameObject;
        mainUI.accelerateBtn = Btn(mainUI.transform, "accelerateBtn");
        mainUI.accelerateBtn.gameObject.AddComponent<AccButtonClickInterval>();
        var randomReward = Btn(mainUI.transform, "randomRewardBtn");
        var randomRewardBtn = randomReward.gameObject.AddComponent<RandomRewardBtn>();
        randomRewardBtn.randomRewardBtn = randomReward;
        mainUI.randomRewardBtn = randomReward.gameObject;
        // redpacketText exists here only because Fill has just created it. It starts at "0" and is
        // also handed to GameMain below.
        Fill(mainUI).redpacketText.text = "0";

        Node(canvas, "SettingUI", false);
        // LoadingUI has no script, only a Scrollbar child named progress.
        Add<Scrollbar>(Node(canvas, "LoadingUI").transform, "progress");
        Fill(Panel<StealUI>(canvas, "StealUI"));

        var collect = Panel<EggCollectUI>(canvas, "EggCollectUI");
        // The three panels and their buttons and texts are wired by hand so each control sits
        // under its own panel; Fill then adds whatever is still unset.
        collect.normalEggPanel = Node(collect.transform, "normalEggPanel");
        collect.goldEggPanel = Node(collect.transform, "goldEggPanel");
        collect.rubbishPanel = Node(collect.transform, "rubbishPanel");
        collect.normalSellBtn = Btn(collect.normalEggPanel.transform, "normalSellBtn");
        collect.normalRedpacketpriceText = Add<Text>(collect.normalEggPanel.transform, "normalRedpacketpriceText");
        collect.goldMultipleGetBtn = Btn(collect.goldEggPanel.transform, "goldMultipleGetBtn");
        collect.goldNormalGetBtn = Btn(collect.goldEggPanel.transform, "goldNormalGetBtn");
        collect.goldRedpacketpriceText = Add<Text>(collect.goldEggPanel.transform, "goldRedpacketpriceText");
        collect.nowCleanRubbishBtn = Btn(collect.rubbishPanel.transform, "nowCleanRubbishBtn");
        collect.closeRubbishBtn = Btn(collect.rubbishPanel.transform, "closeRubbishBtn");
        Fill(collect);

        Node(canvas, "SignInUI", false);
        var turntable = Fill(Panel<TurntableUI>(canvas, "TurntableUI"));
        Fill(Panel<TurntableCompleteUI>(canvas, "TurntableCompleteUI"));
        var record = Panel<TurntableRecordUI>(canvas, "TurntableRecordUI");
        record.objRecordListSV = Node(record.transform, "objRecordListSV");
        record.objRecordList = Node(record.objRecordListSV.transform, "objRecordList", true, typeof(ContentSizeFitter));
        // The record item template is a filled prefab, so its three Text fields already exist.
        record.prefabRecordItem = Prefab<TurntableRecordItem>("recordItem").gameObject;
        Fill(record);
        Node(canvas, "TurntableHelpUI", false);
        Fill(Panel<TurntableResetUI>(canvas, "TurntableResetUI"));
        var friendUI = Panel<FriendUI>(canvas, "FriendUI");
        friendUI.friendItem = Prefab<FriendItem>("friendItem");
        Fill(friendUI);
        Node(canvas, "WXLoadingUI", false);
        Fill(Panel<RedPacketUI>(canvas, "RedPacketUI"));
        var receiveComplete = Panel<ReceiveCompleteUI>(canvas, "ReceiveCompleteUI");
        // sureBtn and textReceiveNum sit under a dlg child carrying DialogEnterAnim, not directly
        // under the panel.
        var dlg = Node(receiveComplete.transform, "dlg", true, typeof(DialogEnterAnim));
        receiveComplete.sureBtn = Btn(dlg.transform, "sureBtn");
        receiveComplete.textReceiveNum = Add<Text>(dlg.transform, "textReceiveNum");
        Fill(receiveComplete);
        Node(canvas, "GuideMask", false, typeof(Image), typeof(EventPermeate), typeof(Guide));
        Fill(Panel<AccelerateTipsUI>(canvas, "AccelerateTipsUI"));
        Node(canvas, "HowToPlayUI", false);
        Fill(Panel<PrivacyPolicyUI>(canvas, "PrivacyPolicyUI"));
        Fill(Panel<AccountCancellationUI>(canvas, "AccountCancellationlUI"));
        Fill(Panel<ProtectionGuidelinesUI>(canvas, "ProtectionGuidelinesUI"));
        // These panels have no script, only a named, inactive object.
        foreach (var name in new[] { "UserAgreementUI", "WithdrawUI", "WithdrawalsRecordUI", "TaskUI" }) Node(canvas, name, false);
        Fill(Panel<ReceiveUI>(canvas, "ReceiveUI"));
        Fill(Panel<TaskSpecialUI>(canvas, "TaskSpecialUI"));
        foreach (var name in new[] { "InviteUI", "InviteRecordUI", "InviteHelpUI", "ShareUI", "BuyPropUI", "ErrorInfoUI", "SuccessUI", "FailUI" }) Node(canvas, name, false);

        // 特效、对象池、音频、跑马灯
        var effects = Add<EffectsManager>(null, "EffectsManager");
        effects.canvas = canvas.gameObject;
        // moneyIcon was created by Fill(mainUI) above, so this line must stay after it.
        effects.moneyIcon = mainUI.moneyIcon.gameObject;
        effects.imgIcon = Prefab<Image>("coinIcon").gameObject;
        // Built by hand rather than with Prefab, to give the template a CanvasGroup and a child
        // Text named text.
        effects.addMoneyTextPrf = Node(prefabs, "addMoneyText", true, typeof(CanvasGroup));
        Add<Text>(effects.addMoneyTextPrf.transform, "text");
        effects.energyPrf = Prefab<Image>("energyFly").gameObject;
        effects.energyObj = Prefab<Energy>("energy").gameObject;
        Add<ObjectPool>(null, "ObjectPool");
        // Fill gives bgmArray five blank clips, and each is given a length of 60.
        foreach (var clip in Fill(Add<AudioCtrl>(null, "AudioCtrl")).bgmArray) clip.length = 60;
        Fill(Add<HorseRaceLamp>(null, "HorseRaceLamp"));

        var ctrl = main.AddComponent<GameCtrl>();
        ctrl.homePageBtn = mainUI.homePageBtn.GetComponent<Image>();
        ctrl.taskBtn = mainUI.taskBtn.GetComponent<Image>();
        // withdrwaBtn takes the image of the button built as cashOutBtn.
        ctrl.withdrwaBtn = mainUI.cashOutBtn.GetComponent<Image>();
        ctrl.stealEggBtn = mainUI.stealEggBtn.GetComponent<Image>();
        ctrl.toastUIPrf = Prefab<ToastUI>("toastUI").gameObject;
        Fill(ctrl);

        var gameMain = main.AddComponent<GameMain>();
        gameMain.redPacketText = mainUI.redpacketText;
        gameMain.lines = new[] { Add<RectTransform>(gameMenu, "line0"), Add<RectTransform>(gameMenu, "line1") };
        gameMain.eggArray = eggs;
        gameMain.randomRewardArr = new[] { randomRewardBtn };
        gameMain.eggArrObj = eggArray.gameObject;
        gameMain.energySlider = energySlider;
        gameMain.energyTrans = energySlider.transform;
        gameMain.accelerateLayEggObj = accelerateUI.gameObject;
        // accelerateVideoGuideBtn was created by Fill(accelerateUI). It is the control HelpUI
        // points at for HelpStep1; the next two lines give the targets for HelpStep4 and the last
        // step.
        gameMain.accelerateVideoGuideBtn = accelerateUI.accelerateVideoGuideBtn.gameObject;
        gameMain.multipleGetRewardGuideBtn = collect.goldMultipleGetBtn.gameObject;
        gameMain.RedPacketSureGuideBtn = receiveComplete.sureBtn.gameObject;
        gameMain.skeletonAnimation = Add<SkeletonAnimation>(gameMenu, "chicken");
        // Passing gameMenu puts GameMain's remaining placeholders under the game menu instead of
        // under GameMain.
        Fill(gameMain, gameMenu);
    }
}
