using System;
using System.Collections.Generic;

/// <summary>
/// Player and egg state as the server sends it; field names follow the JSON the scripts read.
/// </summary>
[Serializable]
public class GameData
{
    public PlayerInfo playerInfo;
    public GameConfig gameConfig;

    [Serializable]
    public class PlayerInfo
    {
        public string uid;
        public string token;
        public bool is_tutorial;
        public int tutorial_packet;
    }

    [Serializable]
    public class GameConfig
    {
        // float, so the remaining share of egg_now_grow_time / egg_grow_time is not cut to 0
        public float egg_grow_time;
        public int egg_now_grow_time;
        public bool is_layed;
        public List<EggItem> eggs = new List<EggItem>();
        public int total_packet;
        public List<EggConfigInfo> config = new List<EggConfigInfo>();
        public int egg_accelerate_used_times;
        public int egg_mature_day_times;
        public int egg_mature_used_times;
    }

    [Serializable]
    public class EggItem
    {
        public int egg_type;
        public int pos;
    }
}

[Serializable]
public class TaskInfo
{
    public string taskTitle;
    public int reward;
    public int taskState;
}

[Serializable]
public class FriendInfo
{
    public string nickname;
    public string avatar;
    public int cool_time;
}
