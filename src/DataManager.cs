/*
 * Keeps static caches for the game: tab-separated tables keyed by file name, level records built
 * as JSON objects from the levelData table, and asset bundles keyed by a normalized image name.
 * Text goes in through LoadString, which must run for levelData before LoadAllLevelData, and the
 * index getters then read levelJoList. The lazily created instance exists so its constructor loads
 * the errorData table from Resources once. Clear unloads the bundles and empties every cache,
 * errorData included.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DataManager
{

    public static List<JSONObject> LevelJoList
    {
        get { return levelJoList; }
        set { levelJoList = value; }
    }

    public static List<JSONObject> CurrentLevelJoList
    {
        get { return currentLevelJoList; }
        set { currentLevelJoList = value; }
    }

    private static DataManager instance = null;
    /// <summary>
    /// LevelJoList keeps rows across loads, while CurrentLevelJoList is rebuilt by each
    /// LoadAllLevelData call.
    /// </summary>
    private static List<JSONObject> levelJoList = new List<JSONObject>();
    private static List<JSONObject> currentLevelJoList = new List<JSONObject>();
    private static List<JSONObject> mapJoList = new List<JSONObject>();
    public string[] levelNameData; 

    private static Dictionary<string, AssetBundle> imageAsset = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// Parsed tables: file name to rows, each row a list of cells; the readers treat row 0 as the
    /// header.
    /// </summary>
    public static Dictionary<string, List<List<string>>> all = new Dictionary<string, List<List<string>>>();

    public static DataManager GetInstance()
    {
        if (instance == null)
        {
            instance = new DataManager();
        }
        return instance;
    }

    /// <summary>
    /// 清除缓存
    /// </summary>
    public static void Clear()
    {
        foreach (AssetBundle ab in imageAsset.Values)
        {
            // Unload(false) frees the bundle data but leaves objects already loaded from it alive.
            ab.Unload(false);
        }
        imageAsset.Clear();
        LevelJoList.Clear();
        CurrentLevelJoList.Clear();
        mapJoList.Clear();
        all.Clear();
        System.GC.Collect();
    }

    public DataManager ()
    {
        string str = Resources.Load<TextAsset>("Data/errorData").text;
        // This table lives in the static cache, so Clear() removes it too, and because the
        // instance already exists, GetInstance will not load it again.
        LoadString(str, "errorData");

    }

    public static void SetImageAsset(string name, AssetBundle ab)
    {
        // Names are normalized the same way on store and lookup, so "image/a-b" and "ab" share one
        // key; a repeated name replaces the earlier bundle.
        name = name.Replace("image/", "").Replace("-", "");
        if (!imageAsset.ContainsKey(name))
        {
            imageAsset.Add(name, ab);
        }
        else
        {
            imageAsset.Remove(name);
            imageAsset.Add(name, ab);
        }
    }

    public static bool GetImageAsset(string name, out AssetBundle ab)
    {
        name = name.Replace("image/", "").Replace("-", "");
        return imageAsset.TryGetValue(name, out ab);
    }

    public static void LoadString(string str, string fileName)
    {
        // A table loaded again under the same file name replaces the old one.
        if (all.TryGetValue(fileName, out List<List<string>> list))
        {
            all.Remove(fileName);
        }

        List<List<string>> newList = new List<List<string>>();
        string[] lines = str.Split(new char[] { '\n' });
        for (int i = 0; i < lines.Length; i++)
        {
            // Lines come from splitting on '\n', and each non-empty line loses its last character,
            // which removes the '\r' of CRLF text; an empty line still becomes a row with one
            // empty cell.
            if (lines[i].Length > 0)
                lines[i] = lines[i].Substring(0, lines[i].Length - 1);
            string[] cells = lines[i].Split(new char[] { '\t' });
            List<string> row = new List<string>();
            for (int j = 0; j < cells.Length; j++) row.Add(cells[j]);
            newList.Add(row);
        }

        all.Add(fileName, newList);
    }

    public static void LoadAllLevelData()
    {
        CurrentLevelJoList.Clear();
        all.TryGetValue("levelData", out List<List<string>> levelData);

        for (int i = 1; i < levelData.Count; i++)
        {
            // Reading starts at row 1, past the header, and stops at the first row whose cell
            // count differs from the header's, such as a trailing blank line.
            if (i > 0 && levelData[i].Count != levelData[0].Count) break;
            JSONObject jo = new JSONObject();
            // Columns are 0 id, 1 name, 2 res_name, 3 res_path, 4 suction; id and suction must be
            // integers or int.Parse throws.
            jo.AddField("id", int.Parse(levelData[i][0]));
            jo.AddField("name", levelData[i][1]);
            jo.AddField("res_name", levelData[i][2]);
            jo.AddField("res_path", levelData[i][3]);
            jo.AddField("suction", int.Parse(levelData[i][4]));
            jo.AddField("weigh", "");
            CurrentLevelJoList.Add(jo);
            LevelJoList.Add(jo);
        }

    }

    /// <summary>
    /// Returns the third column of the row whose first cell equals code, or null when errorData is
    /// not loaded or has no such row.
    /// </summary>
    public static string GetErrorData(string code)
    {
        int index = 0;
        if (!all.TryGetValue("errorData", out List<List<string>> errorData))
        {
            return null;
        }
        for (int i = 1; i < errorData.Count; i++)
        {
            if (i > 0 && errorData[i].Count != errorData[0].Count) break;

            if (code == errorData[i][0])
            {
                index = i;
                break;
            }
        }
        // An unmatched code leaves index at 0, the header row, and gives null.
        return index == 0 ? null : errorData[index][2];
    }

    #region 数据操作
    /// <summary>
    /// 获取Asset包 名字
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static string GetABName(int index)
    {
        return levelJoList[index]["res_path"].str;  //文件名
    }

    public static string GetModelName(int index)
    {
        return levelJoList[index]["res_name"].str;  //物体名
    }
    /// <summary>
    /// 获取服务器key
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public static int GetLevelServerID(int index)
    {
        return int.Parse(levelJoList[index]["id"].ToString());
    }

    public static int GetLevelID(int index)
    {
        // Drops the first five characters of res_name and parses the rest, so "level7" gives 7.
        return int.Parse(levelJoList[index]["res_name"].str.Substring(5)); //关卡唯一ID
    }

    public static string GetLevelName(int index)
		{
        return levelJoList[index]["name"].str;
		}

    public static int GetLevelMax()
    {
        return levelJoList.Count;
    }

    #endregion
}
