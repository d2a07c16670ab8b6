/*
 * A lazily created singleton that holds friend lists keyed 0 for the pro (egg-producing) group and
 * 1 for the per group, plus the egg list of the friend being visited. The add methods replace a
 * group's list with one parsed from server JSON. Removal and lookup match by nickname and take the
 * first hit. Every lookup on key 0 needs `AddProFriend` to have run, or the dictionary read
 * throws.
 */
using System.Collections.Generic;
using UnityEngine;

//朋友管理接口，添加删除朋友等
public class FriendManager
{
    static FriendManager instance;

    public static FriendManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FriendManager();
        }
        return instance;
    }

    /// <summary>
    /// Key 0 holds the pro friends and key 1 the per friends.
    /// </summary>
    Dictionary<int, List<FriendInfo>> friendDic = new Dictionary<int, List<FriendInfo>>();

    public Dictionary<int, List<FriendInfo>> FriendDic { get { return friendDic; } }

    List<GameData.EggItem> eggList = new List<GameData.EggItem>();

    public List<GameData.EggItem> EggList { get { return eggList; } }

    /// <summary>
    /// 添加产蛋朋友
    /// </summary>
    public void AddProFriend(JSONObject json)
    {
        // The old list object is cleared before the new one is stored, so any reference to it
        // taken earlier now sees it empty.
        if (friendDic.ContainsKey(0))
        {
            friendDic[0].Clear();
        }
        // Each element is turned back into a JSON string and parsed into `FriendInfo` by
        // `JsonUtility`, which ignores fields `FriendInfo` lacks.
        friendDic[0] = json["proFriends"].list.ConvertAll(f => JsonUtility.FromJson<FriendInfo>(f.ToString()));
    }

    /// <summary>
    /// 添加不产蛋朋友
    /// </summary>
    public void AddPerFriend(JSONObject json)
    {
        if (friendDic.ContainsKey(1))
        {
            friendDic[1].Clear();
        }
        friendDic[1] = json["perFriends"].list.ConvertAll(f => JsonUtility.FromJson<FriendInfo>(f.ToString()));
    }

    /// <summary>
    /// 移除产蛋朋友
    /// </summary>
    /// <param name="nickname"></param>
    public void RemoveProFriend(string nickname)
    {
        FriendInfo info = GetFriendInfo(nickname);
        if (info != null)
        {
            friendDic[0].Remove(info);
        }
    }

    /// <summary>
    /// 获取 - 朋友信息（可偷蛋）
    /// </summary>
    private FriendInfo GetFriendInfo(string nickname)
    {
        FriendInfo info = null;
        // With duplicate nicknames, the first match wins.
        for (int i = 0; i < friendDic[0].Count; i++)
        {
            if (friendDic[0][i].nickname == nickname)
            {
                info = friendDic[0][i];
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// 获取 - 下一位朋友信息（可偷蛋）
    /// </summary>
    public FriendInfo GetNextFriendInfo(string nickname)
    {
        // For example, with friends [A, B, C], nickname B gives C and nickname C gives null.
        FriendInfo info = null;
        // The friend after the one with this nickname; null when there is no match or no next one.
        for (int i = 0; i < friendDic[0].Count; i++)
        {
            if (friendDic[0][i].nickname == nickname)
            {
                info = i + 1 < friendDic[0].Count ? friendDic[0][i + 1] : null;
                break;
            }
        }
        return info;
    }

    /// <summary>
    /// 移除不产蛋朋友
    /// </summary>
    /// <param name="nickname"></param>
    public void RemovePerFriend(string nickname)
    {
        // Returns quietly when group 1 was never loaded.
        if (!friendDic.ContainsKey(1))
        {
            return;
        }
        FriendInfo info = friendDic[1].Find(f => f.nickname == nickname);
        if (info != null)
        {
            friendDic[1].Remove(info);
        }
    }

    /// <summary>
    /// 更新蛋
    /// </summary>
    /// <param name="json"></param>
    public void UpdateFriendEggs(JSONObject json)
    {
        // Stores a new list rather than filling the old one, so an `EggList` reference read
        // earlier keeps the previous eggs.
        eggList = json["eggs"].list.ConvertAll(e => JsonUtility.FromJson<GameData.EggItem>(e.ToString()));
    }
}
