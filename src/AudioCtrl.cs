/*
 * Plays background music and sound effects through three AudioSources assigned in the inspector.
 * Init must run to register the instance before GetInstance returns anything but null. Start keeps
 * the object across scene loads and starts a random track. Each effect method returns early when
 * its clip field is null. The fail, success and target-ball sounds silence bgmAS for the clip's
 * length, then set its volume back to 1 through a LeanTween delayed call.
 */
using System;
using UnityEngine;

/// <summary>
/// 音频类
/// </summary>
public class AudioCtrl : MonoBehaviour
{
    /// <summary>
    /// instance
    /// </summary>
    static AudioCtrl instance;

    public AudioClip[] bgmArray;
    public AudioClip click;
    public AudioClip[] mergeClipArray;
    public AudioClip bomb;
    public AudioClip coin;
    public AudioClip fail;
    public AudioClip pin;
    public AudioClip success;
    public AudioClip toTargetBall;


    public AudioSource bgmAS;
    public AudioSource effectsAS;
    public AudioSource onClickAS;

    public static AudioCtrl GetInstance()
    {
        return instance ;
    }
    public void Init()
    {
        instance = this;
    }
    private void Start()
    {
        DontDestroyOnLoad(this);
        PlayBGMAudio();
    }

    public void PlayBGMAudio() {
        // Skips when the list is empty or music is already playing, so calling again never
        // restarts or swaps the current track.
        if (bgmArray.Length == 0 || bgmAS.isPlaying)
            return;
        
        // The int overload of Random.Range excludes its max, giving an index from 0 to Length - 1.
        bgmAS.clip = bgmArray[UnityEngine.Random.Range(0, bgmArray.Length)];
        bgmAS.Play();
    }

    public void PlayClickAudio()
    {
        // The click clip is assigned only while the source has none, so a clip already set on
        // onClickAS is kept.
        if (onClickAS.clip == null) {
            onClickAS.clip = click;
        }
        onClickAS.Play();
    }

    public void PlayMergeAudio(int mergeNum) {
        
        if (mergeClipArray == null)
            return;
        // mergeNum is 1-based: a merge of 1 plays mergeClipArray[0].
        mergeNum = mergeNum - 1;
        // Each effect plays on its own copy of effectsAS so that overlapping sounds don't cut each
        // other off. The copy's GameObject is destroyed once the clip has finished.
        AudioSource tempAS = Instantiate(effectsAS, transform);
        // Larger counts clamp to the last clip; with 5 clips, a mergeNum of 7 becomes 6 and then
        // 4.
        if (mergeNum> mergeClipArray.Length - 1)
        {
            mergeNum = mergeClipArray.Length - 1;
        }
        tempAS.clip = mergeClipArray[mergeNum];
        tempAS.Play();
        Destroy(tempAS.gameObject, tempAS.clip.length);
    }

    public void PlayBombAudio() {
        if (bomb == null) {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        tempAS.clip = bomb;
        tempAS.Play();
        Destroy(tempAS.gameObject, tempAS.clip.length);
    }

    public void PlayCoinAudio() {
        if (coin == null)
        {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        tempAS.clip = coin;
        tempAS.Play();
        Destroy(tempAS.gameObject, tempAS.clip.length);
    }

    public void PlayFailAudio() {
        if (fail == null)
        {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        tempAS.clip = fail;
        tempAS.Play();
        // Volume is forced to 0 and later to 1, so whatever volume bgmAS had before is not
        // restored.
        bgmAS.volume = 0;
        LeanTween.delayedCall(tempAS.clip.length, () => {
            GameObject.Destroy(tempAS.gameObject);
            bgmAS.volume = 1;
        });
    }

    public void PlayPinAudio(float v) {
        if (pin == null)
        {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        // v changes only this clone's volume and leaves effectsAS itself untouched.
        tempAS.volume = v;
        tempAS.clip = pin;
        tempAS.Play();
        Destroy(tempAS.gameObject, tempAS.clip.length);
    }

    public void PlaySuccessAudio() {
        if (success == null)
        {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        tempAS.clip = success;
        tempAS.Play();
        bgmAS.volume = 0;
        LeanTween.delayedCall(tempAS.clip.length, () => {
            GameObject.Destroy(tempAS.gameObject);
            bgmAS.volume = 1;
        }); 
    }

    public void PlayTargetBallAudio() {
        if (toTargetBall == null)
        {
            return;
        }
        AudioSource tempAS = Instantiate(effectsAS, transform);
        tempAS.clip = toTargetBall;
        tempAS.Play();
        bgmAS.volume = 0;
        LeanTween.delayedCall(tempAS.clip.length, () => {
            GameObject.Destroy(tempAS.gameObject);
            bgmAS.volume = 1;
        });
    }
}
