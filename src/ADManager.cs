/*
 * Keeps a static reference to the most recently awakened ADManager, which GetInstance returns;
 * before any Awake runs it is null.
 */
using UnityEngine;

/// <summary>
/// 广告类
/// </summary>
public class ADManager : MonoBehaviour {
    static ADManager instance;
    /// <summary>
    /// instance
    /// </summary>
    public static ADManager GetInstance() {
        return instance ;
    }

    private void Awake()
    {
        instance = this;
    }

    public void PlayPromptVideo() {
    }
}
