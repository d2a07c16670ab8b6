/*
 * Keeps the manual egg-acceleration state for the current stage in one lazily created shared
 * instance. InitCurEggConfigInfo must run first: it picks the stage's config entry, then either
 * restores progress from PlayerPrefs or resets it and writes it back. SentMsg reports an
 * acceleration count and the stage reward to the server and refreshes the UI when it succeeds.
 */
using System;
using UnityEngine;


public class AccelerateManager
{
    private static AccelerateManager instance;
    private EggConfigInfo curEggConfigInfo;
    public int manual_add_energy_value;//每次加速值
    public int manual_add_energy_total_value;//当前这局加速总量
    public int manual_add_energy_interval_time;//每次加速触发所用时间
    public int manual_add_energy_interval_now_time;//当前能量足够加速需要的时间
    public int manual_random_value;// 玩家解救人数的随机值

    public static AccelerateManager GetInstance()
    {
        if (instance == null)
        {
            instance = new AccelerateManager();
        }
        return instance;
    }

    /// <summary>
    /// 当前手动加速阶段信息
    /// </summary>
    /// <value>The current egg config info.</value>
    public EggConfigInfo CurEggConfigInfo { get => curEggConfigInfo; }
    /// <summary>
    /// 初始化 .
    /// </summary>
    public void InitCurEggConfigInfo(bool isLogin)
    {
        GameMain.GetInstance().isLogin = false;
        // The stage is picked by using the used-acceleration count as an index, so that count must
        // be a valid index into config.
        curEggConfigInfo = GameMain.GetInstance().GetGameData().gameConfig.config[GameMain.GetInstance().GetGameData().gameConfig.egg_accelerate_used_times];//当前阶段
        if (isLogin)
        {
            // PlayerPrefs.GetInt returns 0 for a missing key, so a login without saved data starts
            // from zero.
            manual_add_energy_value = PlayerPrefs.GetInt("manual_add_energy_value");//已经进行加速了多少值
            manual_add_energy_interval_now_time = PlayerPrefs.GetInt("manual_add_energy_interval_now_time");
            manual_random_value = PlayerPrefs.GetInt("manual_random_value");
            if (manual_random_value == 0)
            {
                // The integer Range excludes its upper bound, so the roll is 2 to 7.
                manual_random_value = UnityEngine.Random.Range(2, 8);
            }
        }
        else
        {
            manual_add_energy_value = 0;//已经进行加速了多少值
            PlayerPrefs.SetInt("manual_add_energy_value", manual_add_energy_value);
            manual_add_energy_interval_now_time = curEggConfigInfo.cool_time;//当前能量足够加速需要的时间
            PlayerPrefs.SetInt("manual_add_energy_interval_now_time", manual_add_energy_interval_now_time);
            manual_random_value = UnityEngine.Random.Range(2, 8);
            PlayerPrefs.SetInt("manual_random_value", manual_random_value);
        }

        // The total and interval always come from the stage config, in both branches, and are
        // never persisted.
        manual_add_energy_total_value = curEggConfigInfo.energy_count;// 总量
        manual_add_energy_interval_time = curEggConfigInfo.cool_time;//所需时间

    }
    /// <summary>
    /// 发送手动加速数据.
    /// </summary>
    /// <param name="accelerateTime">加速次数</param>
    public void SentMsg(int accelerateTime)
    {
        JSONObject data = new JSONObject();
        data.AddField("token", GameMain.GetInstance().GetGameData().playerInfo.token);
        data.AddField("uid", GameMain.GetInstance().GetGameData().playerInfo.uid);
        data.AddField("ip", "192.168.1.1");
        data.AddField("accelerate_times", accelerateTime);
        // The reward of the current stage is sent as a string.
        data.AddField("red_packet", GetInstance().CurEggConfigInfo.rewards.ToString());//发放红包数额
        RequestUtils.Request(Constant.ACCELERATE_EGG, data,
        (JSONObject res) =>
        {
            GameMain.GetInstance().RefreshAllUI(res, 0f);
            Debug.Log("手动加速成功");
        }, (int errCode, string msg) =>
        {
            // On failure the error is only logged, and local state stays as it is.
            Debug.Log("手动加速失败" + errCode);
        }
        );
    }
}
