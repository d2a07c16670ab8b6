/*
 * Bridges Unity to an Android host class named by Constant.ANDROIDCLASS and also makes HTTP POSTs
 * and image downloads. Asynchronous calls register a Handler under a key from Constant.GetEventKay
 * in a static dictionary and send that key with the request. OnMessageReceive later takes a JSON
 * string holding the key plus either data or error, invokes the matching callback and drops
 * one-shot handlers. SendPost uses the same dispatch by building such a message itself once the
 * web request finishes. Synchronous calls go straight through AndroidJavaClass.CallStatic.
 * GetInstance returns null until Init has run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class SentManager : MonoBehaviour {
  /// <summary>
  /// Only Init assigns this.
  /// </summary>
  private static SentManager _instance = null;
  /// <summary>
  /// Maps each pending key to its callbacks. Because it is static, every SentManager instance
  /// shares it.
  /// </summary>
  private static readonly Dictionary<string, Handler> _eventDictionary = new Dictionary<string, Handler>();
  /// <summary>
  /// RequestInstallPersmission and TaskJump send this as their handler key without registering a
  /// new handler.
  /// </summary>
  private string _strNativeTaskSuccessHandlerKey;

  public static SentManager GetInstance()
  {
    return _instance;
  }
  
  public void Init() {
    _instance = this;
    // Init renames the host GameObject to "SentManager".
    name = "SentManager";
  }

  /// unity接收Android消息统一入口
  public void OnMessageReceive(params object[] args) {
    // args[0] must be a JSON string such as {"handler":"k","data":{...}} or
    // {"handler":"k","error":"..."}; any other argument type fails the cast.
    JSONObject jsArgs = new JSONObject((string)args[0]);
    string handlerKey = jsArgs["handler"].str;
    if (_eventDictionary.TryGetValue(handlerKey, out Handler messageHandler)) {
      // The presence of an "error" field alone decides between the failure and success callbacks.
      if (!jsArgs.HasField("error")) { 
        messageHandler.Invoke(jsArgs["data"]);
      } else  {
        messageHandler.ErrorInvoke(jsArgs["error"].str);
      }
      // Handlers default to autoRemove, so each runs once. A second message with the same key then
      // reaches the throw below.
      if (messageHandler.autoRemove) {
        _eventDictionary.Remove(handlerKey);
      }
    } else {
      // An unknown or already removed key throws instead of being ignored.
      throw new Exception("SentManager-------msg has no corresponding handler.");
    }
  }

  /// 注创建一次性回调
  public string AddMessageHandler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true) {
    string eventKay = Constant.GetEventKay();
    Handler handler = new Handler(cbSuccess, cbFail, autoRemove);
    // Dictionary.Add throws if the key is already present, so every key from Constant.GetEventKay
    // must be unused.
    _eventDictionary.Add(eventKay, handler);
    return eventKay;
  }
  
  /// 用于原生调用，返回值异步执行
  public void CallAndroidNativeAsyncFunc(string actionName, Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, JSONObject data = null) {
    // A one-shot handler is registered even when both callbacks are null; it leaves the dictionary
    // only when the native side replies with this key.
    string handlerKey = AddMessageHandler(cbSuccess, cbFail);
    JSONObject jsonObject = new JSONObject();
    jsonObject.AddField("action_name", actionName);
    jsonObject.AddField("handler", handlerKey);
    if (data != null) {
      jsonObject.AddField("params_data", data);
    }
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    // The native side receives {"action_name", "handler", and optionally "params_data"} as one
    // JSON string and is expected to answer through OnMessageReceive.
    jc.CallStatic("postMessage", jsonObject.ToString());
  }
  
  public void ADVideo(JSONObject data, Action cbComplete = null, Action<string> cbFail = null) {

    void cbSuccess(JSONObject result) {
      if(result["is_complete"].b) {
        //广告看完
        GameMain.GetInstance().SetWindFallTimeInterval();
        Debug.Log("视频广告已看完");
        
        JSONObject jsObj = new JSONObject();
        jsObj.AddField("type", Constant.ConditionType.ad);
        // data must be non-null here, and "pos_unknown" is sent when it has no pos field.
        jsObj.AddField("pos", data.HasField("pos") ? data["pos"].str : "pos_unknown");
        PostRequest(Constant.CONDITION_UPDATE, jsObj);
        cbComplete?.Invoke();
      } else {
        //广告没看完
        Debug.Log("视频广告未看完");
        cbFail?.Invoke("视频未看完");
      }
    }

    // No native call is made. ADVideo feeds {"is_complete":true} straight into cbSuccess, so it
    // sets the windfall interval, posts the ad condition update and calls cbComplete; cbFail is
    // never reached from here.
    JSONObject res = new JSONObject();
    res.AddField("is_complete", true);
    cbSuccess(res);
  }
  
  public void ShowFullVideoAd(JSONObject data, Action cbComplete = null, Action<string> cbFail = null) {
    // An incomplete ad and a native error both end in cbFail, because cbFail is also passed as the
    // native error callback.
    CallAndroidNativeAsyncFunc("showFullVideoAd", (result) => {
      if(result["is_complete"].b) {
        //广告看完
        Debug.Log("全屏视频广告已看完(不是激励视频)");
        cbComplete?.Invoke();
      } else {
        //广告没看完
        Debug.Log("全屏视频广告未看完");
        cbFail?.Invoke("全屏视频广告未看完");
      }
    }, cbFail, data);
  }
  
  /// 请求打开Android可安装权限
  public void RequestInstallPersmission(string pos) {
    JSONObject data = new JSONObject();
    data.AddField("pos", pos);

    JSONObject jsonObject = new JSONObject();
    jsonObject.AddField("action_name", "requestInstallPersmission");
    // No handler is registered here, so the reply is dispatched to whatever the stored key maps
    // to, or throws if it maps to nothing.
    jsonObject.AddField("handler", _strNativeTaskSuccessHandlerKey);
    jsonObject.AddField("params_data", data);
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("postMessage", jsonObject.ToString());
  }

  /// 用于原生Native调用，当原生完成任务后使用回调通知unity刷新界面， cbSuccess判断是不是当前任务是完成,并且回调前调用一次
  public void CheckDownloadTaskFromLocal(Action<JSONObject> cbSuccess) {
    // The callback is one-shot, like every handler added through CallAndroidNativeAsyncFunc.
    CallAndroidNativeAsyncFunc("checkDownloadTaskFromLocal", cbSuccess);
  }
  
  /// 分享应用
  public void ShareApp(int type, string imagePath) {
    JSONObject data = new JSONObject();
    data.AddField("icon", imagePath);
    data.AddField("type", type);
    data.AddField("content_type", 2);
    CallAndroidNativeAsyncFunc("shareApp", null, null, data);
  }
  
  /// 复制文本至剪切板
  public void CopyText(string text) {
    JSONObject data = new JSONObject();
    data.AddField("text", text);
    CallAndroidNativeAsyncFunc("copyText", null, null, data);
  }

  /// 保存图片到相册
  public void SaveImageToAlbum(string imagePath) {
    JSONObject data = new JSONObject();
    data.AddField("pic_path", imagePath);
    CallAndroidNativeAsyncFunc("saveImageToAlbum", null, null, data);
  }
  
  public void TaskJump(string action_type, string action, string pos) {
    Debug.Log("TaskJump, action_type: "+action_type+ ", action: "+ action + ", pos: " + pos);
    JSONObject jsonObj = new JSONObject();
    jsonObj.AddField("action_type", action_type);
    jsonObj.AddField("action", action);
    jsonObj.AddField("pos", pos);
    jsonObj.AddField("handler", _strNativeTaskSuccessHandlerKey);
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    // This uses the native taskJump entry rather than postMessage, with action_type, action, pos
    // and the stored handler key.
    jc.CallStatic("taskJump", jsonObj.ToString());
  }

    /// Android界面-克隆体仙玩入口
  public void ShowMgxq() {
    EventBus.GetInstance().AddListener(EventDef.H5_CALLBACK_REFRESHALLUI, delegate (object obj) {
    });
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showRewardTaskList");
  }
  
  /// Android界面-共布导入口
  public void ShowCBD() {
    EventBus.GetInstance().AddListener(EventDef.H5_CALLBACK_REFRESHALLUI, delegate (object obj) {
    });
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showCbdTaskList");
  }
  
  /// Android界面-仙玩入口
  public void ShowXianWan() {
    EventBus.GetInstance().AddListener(EventDef.H5_CALLBACK_REFRESHALLUI, delegate (object obj) {
    });
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showXianWan");
  }
  
  /// Android吐司
  public void ShowToastMsg(string data) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showToastMsg", data);
  }
  
  /// 获取UID
  public string GetUID() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    // The result comes back synchronously, with no handler involved.
    return jc.CallStatic<string>("getUID");
  }
  
  /// 获取远程配置
  public JSONObject GetConfig() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    // The native config string is parsed into a JSONObject on every call.
    return new JSONObject(jc.CallStatic<string>("getConfig"));
  }

  /// 获取userInfo
  public JSONObject GetUserInfo() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    return new JSONObject(jc.CallStatic<string>("getUserInfo"));
  }

  public void SetVibrator(long time) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("setVibrator", time);
  }
  
  /// 获取 userToken
  public string GetUserToken() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    return jc.CallStatic<string>("getUserToken");
  }
  
  /// 是否拥有广告权限
  public Boolean IsAdPermission() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);

    return jc.CallStatic<Boolean>("isAdPermission");
  }
  
  public Boolean IsActiveAppAdPermission() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);

    return jc.CallStatic<Boolean>("isActiveAppAdPermission");
  }
  
  public void RequestActivePersmission(string pos) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);

    jc.CallStatic("requestActivePersmission", pos);
  }

  /// 判断当前游戏是否登录
  public bool IsLogin() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    return jc.CallStatic<Boolean>("isLogin");
  }

  /// 设置最大关卡数
  public void SetMaxLevel(int level) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("setMaxLevel", level);
  }
  
  /// 退出应用
  public void AppExit() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("appExit");
  }
  
  /// 注销账号
  public void RemoveAccount(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null) {
    CallAndroidNativeAsyncFunc("removeAccount", cbSuccess, cbFail);
  }
  
  /// 退出登录
  public void LogOut(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null) {
    CallAndroidNativeAsyncFunc("logOut", cbSuccess, cbFail);
  }
  
  ///插屏广告
  public void ShowInsterAd(string pos = "") {
    Debug.Log("----------------ShowInsterAd--pos " + pos);
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showInsterAd", pos);
  }
  
  ///显示流量悬浮广告
  public void ShowFlowAd(string data = "") {
  }
  
  ///隐藏流量悬浮广告
  public void HideFlowAd(string data = "") {
  }
  
  ///显示banner广告
  public void ShowBannerAd(string data = "") {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showBannerAd", data);
  }

  ///隐藏banner广告
  public void HideBannerAd(string data = "") {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("hideBannerAd", data);
  }

  //显示开屏广告
  public void ShowSplashAd(string data = "") {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("showSplashAd", data);
  }

  //隐藏开屏广告
  public void HideSplash() {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("hideSplash");
  }

  public void ReportAppLog(string eventName, string data = null) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    // data may be null, and it is passed to the native method as is.
    jc.CallStatic("reportAppLog", eventName, data);
  }
  
  public string IsRedConfig(string data) {
    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    return jc.CallStatic<string>("isRedConfig", data);
  }
   
  public void LoginWX() {
    // The reply payloads are dropped; callers learn the login result only from the
    // WX_LOGIN_SUCCESS or WX_LOGIN_FAIL events.
    CallAndroidNativeAsyncFunc("loginWx", res => {
      EventBus.GetInstance().Emit(EventDef.WX_LOGIN_SUCCESS, null);
    }, err => {
      EventBus.GetInstance().Emit(EventDef.WX_LOGIN_FAIL, null);
    });
  }

  //本应用网络请求
  public void PostRequest(string url, JSONObject data, Action<JSONObject> success = null, Action<string> fail = null) {
    Debug.Log("PostRequest, url: " + url + ", data: " + (data != null ? data.ToString() : "null") + "   ts ");
    // url is a path appended to Constant.URL, for example Constant.CONDITION_UPDATE from ADVideo.
    string fullUrl = Constant.URL + url;
    // StartCoroutine needs this component's GameObject to be active.
    StartCoroutine(SendPost(fullUrl, data, success, fail));
  }

  private IEnumerator SendPost(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail) {
    // The body is a new JSONObject parsed from data's text, and a null data becomes an empty
    // object.
    JSONObject jsonObject = (data == null ? new JSONObject() : new JSONObject(data.ToString()));

    UnityWebRequest unityWeb = new UnityWebRequest(url, "POST");
    unityWeb.uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(jsonObject.ToString()));
    unityWeb.downloadHandler = new DownloadHandlerBuffer();
    unityWeb.SetRequestHeader("Content-Type", "application/json;charset=utf-8");
    yield return unityWeb.SendWebRequest();

    // The handler is registered only after the response arrives and is consumed at once by
    // OnMessageReceive below. A 200 with body {"a":1} reaches cbSuccess with that object, a 404
    // reaches cbFail with "[404]", and a transport failure reaches cbFail with the error text.
    string handlerKey = AddMessageHandler(cbSuccess, cbFail);
    if (unityWeb.isDone) {
      if (unityWeb.error == null) {
        // Only 200 counts as success; a 201 or 204 takes the failure branch as "[201]" or "[204]".
        if (unityWeb.responseCode == 200) {
          string respJs = unityWeb.downloadHandler.text;
          Debug.Log("SendPost success, URL: " + url + ", response: " + respJs);
          JSONObject msgJson = new JSONObject();
          msgJson.AddField("handler", handlerKey);
          // The response text is parsed as JSON before it is handed to cbSuccess.
          msgJson.AddField("data", new JSONObject(respJs));
          // OnMessageReceive takes params object[], so this string arrives as args[0].
          OnMessageReceive(msgJson.ToString());
        } else {
          Debug.Log("SendPost fail, URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
          
          JSONObject msgJson = new JSONObject();
          msgJson.AddField("handler", handlerKey);
          msgJson.AddField("error", "[" + unityWeb.responseCode + "]");
          OnMessageReceive(msgJson.ToString());
        }
      } else {
        Debug.Log("SendPost fail, URL: " + url + ", error: " + unityWeb.error);

        JSONObject msgJson = new JSONObject();
        msgJson.AddField("handler", handlerKey);
        msgJson.AddField("error", unityWeb.error);
        OnMessageReceive(msgJson.ToString());
      }
    }
  }
  
  //---------------------------------------------------------------private
  /// android发送请求
  private void AndroidPostRequest(string url, JSONObject data, Action<JSONObject> cbSuccess, Action<string> cbFail) {
    // The native side performs the request named by route_path and replies through
    // OnMessageReceive with the registered key.
    string handlerKey = AddMessageHandler(cbSuccess, cbFail);
    JSONObject jsonObject = new JSONObject();
    jsonObject.AddField("action_name", "requestNet");
    jsonObject.AddField("route_path", url);
    jsonObject.AddField("handler", handlerKey);
    if (data != null) {
      jsonObject.AddField("params_data", data);
    }

    AndroidJavaClass jc = new AndroidJavaClass(Constant.ANDROIDCLASS);
    jc.CallStatic("postMessage", jsonObject.ToString());
  }

  /// 加载图片
  public void LoadImageByURL(string url, Action<Sprite> onComplete) {
    StartCoroutine(LoadImage(url, onComplete));
  }

  /// <summary>
  /// onComplete runs only on a 200 response. Every failure is only logged, so callers get no
  /// callback then.
  /// </summary>
  private IEnumerator LoadImage(string url, Action<Sprite> onComplete) {
    float startTime = Time.time;
    UnityWebRequest unityWeb = new UnityWebRequest(url, "GET");
    unityWeb.downloadHandler = new DownloadHandlerTexture();
    yield return unityWeb.SendWebRequest();

    if (unityWeb.isDone) {
      if (unityWeb.error == null) {
        if (unityWeb.responseCode == 200) {
          // Elapsed time is based on Time.time and rounded up to whole milliseconds: 0.2503
          // seconds logs 251ms.
          Debug.Log("LoadImage success, URL: " + url + ", used time: " + Math.Ceiling((Time.time - startTime) * 1000) + "ms");

          Texture2D texture = ((DownloadHandlerTexture)unityWeb.downloadHandler).texture;
          // The sprite covers the whole texture with its pivot at the centre.
          Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
          onComplete?.Invoke(sprite);
        } else {
          Debug.Log("LoadImage fail，URL: " + url + ", responseCode: [" + unityWeb.responseCode + "]");
        }
      } else {
        Debug.Log("LoadImage fail，URL: " + url + ", error: " + unityWeb.error);
      }
    }
  }

  /// <summary>
  /// Holds one request's callbacks; either may be null, and Invoke and ErrorInvoke then do nothing.
  /// </summary>
  private class Handler {
    public readonly bool autoRemove;
    private readonly Action<JSONObject> _cbSuccess;
    private readonly Action<string> _cbFail;

    public Handler(Action<JSONObject> cbSuccess = null, Action<string> cbFail = null, bool autoRemove = true) {
      _cbSuccess = cbSuccess;
      _cbFail = cbFail;
      this.autoRemove = autoRemove;
    }
    
    public void Invoke(JSONObject data = null) {
      _cbSuccess?.Invoke(data);
    }

    public void ErrorInvoke(string error) {
      _cbFail?.Invoke(error);
    }
  }
}
