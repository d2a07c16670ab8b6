/*
 * Tests that place the small components in the scene TestGame builds and drive them with simulated
 * clicks and frame time. They check audio ducking and effect copies, button throttling and its
 * notice event, dialog and bubble lifetimes, the guide mask's pass-through, and the object pool
 * together with the energy pieces it hands out.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 12: the small components, in the scene as the example builds it.</summary>
public class ComponentTests
{
    [Fact]
    public void AudioPlaysMusicOnceAndEachEffectOnItsOwnShortLivedCopy()
    {
        using (var game = new TestGame())
        {
            var audio = Object.FindObjectsOfType<AudioCtrl>().Single();
            // Background music is already playing at start with a clip from bgmArray. Calling
            // PlayBGMAudio again keeps the clip that is set.
            Assert.True(audio.bgmAS.isPlaying);
            Assert.Contains(audio.bgmAS.clip, audio.bgmArray);
            audio.bgmAS.clip = audio.bgmArray[0];
            audio.PlayBGMAudio();
            Assert.Same(audio.bgmArray[0], audio.bgmAS.clip);

            // Each effect plays on its own "effectsAS(Clone)" copy. Merge level 9 uses
            // mergeClipArray[4].
            audio.PlayCoinAudio();
            audio.PlayMergeAudio(9);
            var copies = Object.FindObjectsOfType<AudioSource>().Where(s => s.name == "effectsAS(Clone)").ToList();
            Assert.Equal(new[] { audio.coin, audio.mergeClipArray[4] }, copies.Select(s => s.clip));
            Assert.All(copies, s => Assert.True(s.isPlaying));
            // The fail sound sets the music volume to 0. After 1.1 s the volume is back to 1 and
            // every effect copy is destroyed, including any under AudioCtrl.
            audio.PlayFailAudio();
            Assert.Equal(0, audio.bgmAS.volume);
            game.Run(1.1f);
            Assert.Equal(1, audio.bgmAS.volume);
            Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.name == "effectsAS(Clone)");
            Assert.Null(GameObject.Find("AudioCtrl/effectsAS(Clone)"));
            // The target-ball sound lowers the music in the same way and restores it in the same
            // time.
            audio.PlayTargetBallAudio();
            Assert.Equal(0, audio.bgmAS.volume);
            game.Run(1.1f);
            Assert.Equal(1, audio.bgmAS.volume);

            // With no bomb clip set, no effect copy is made.
            audio.bomb = null;
            audio.PlayBombAudio();
            Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.name == "effectsAS(Clone)");
        }
    }

    [Fact]
    public void ThrottledButtonsWaitTheirIntervalAndTellTheNotice()
    {
        using (var game = new TestGame())
        {
            // The guide is finished first so the home buttons respond.
            game.FinishGuide();
            var notices = new List<object>();
            EventBus.GetInstance().AddListener("--notice-is-play--", notices.Add);
            var acc = game.Find("MainUI/accelerateBtn").GetComponent<Button>();
            // A click disables the button for under 0.15 s and sends false on the notice event.
            acc.OnPointerClick(null);
            Assert.False(acc.interactable);
            game.Run(0.15f);
            Assert.True(acc.interactable);
            Assert.Equal(new object[] { false }, notices);

            // With is_layed false the accelerate UI shows its video button, whose throttle is
            // longer: it is still off after 0.5 s and on again by 1.1 s.
            game.Config.is_layed = false;
            GameCtrl.GetInstance().OpenAccelerateUI();
            var video = game.Find("GameMenu/accelerateLayEgg/accelerateVideoBtn").GetComponent<Button>();
            video.OnPointerClick(null);
            game.Run(0.5f);
            Assert.False(video.interactable);
            game.Run(0.6f);
            Assert.True(video.interactable);
        }
    }

    [Fact]
    public void DialogPopsInBubbleTipsShowAndCloseHelpPanelFillsItsTexts()
    {
        using (var game = new TestGame())
        {
            GameCtrl.GetInstance().OpenReceiveCompleteUI("5");
            // The dialog starts at zero scale and grows. After 0.6 s it is at (1, 1, 0), so z
            // stays 0.
            Assert.Equal(Vector3.zero, game.Find("ReceiveCompleteUI/dlg").transform.localScale);
            game.Run(0.6f);
            Assert.Equal(new Vector3(1, 1, 0), game.Find("ReceiveCompleteUI/dlg").transform.localScale);

            var bubble = new GameObject("bubble").AddComponent<BubbleTips>();
            bubble.infoText = new GameObject("info").AddComponent<Text>();
            bubble.closeBtn = new GameObject("close").AddComponent<Button>();
            // SetInfo joins the title and the body with a newline.
            bubble.SetInfo("标题", "内容");
            Assert.Equal("标题\n内容", bubble.infoText.text);
            game.Run(0.1f);
            // Closing destroys the bubble's object. The following frames let Unity finish the
            // Destroy before == null is checked.
            bubble.closeBtn.OnPointerClick(null);
            game.Run(0.1f);
            Assert.True(bubble == null);
            var other = new GameObject("bubble2").AddComponent<BubbleTips>();
            other.closeBtn = bubble.closeBtn;
            // CloseBubbleTips can also be called directly, without a click.
            other.CloseBubbleTips();
            game.Run(0.1f);
            Assert.True(other == null);

            var help = new GameObject("help").AddComponent<HelpInfoPanel>();
            help.titleText = new GameObject("title").AddComponent<Text>();
            // The "title" field fills titleText.
            help.SetData(new JSONObject("{\"title\":\"玩法\",\"info\":\"说明\"}"));
            Assert.Equal("玩法", help.titleText.text);
        }
    }

    [Fact]
    public void GuideMaskPassesAPressOnToItsTargetOnly()
    {
        using (var game = new TestGame())
        {
            var mask = game.Find("GuideMask").GetComponent<EventPermeate>();
            var target = game.Main.accelerateVideoGuideBtn.transform;
            // The target is moved to (300, 300). A press far from it opens nothing, while a press
            // at (310, 290) reaches the target's button and opens the egg array within 1.2 s.
            target.position = new Vector3(300, 300);
            mask.OnPointerClick(new PointerEventData(EventSystem.current) { position = new Vector2(-300, -300) });
            game.Run(1.2f);
            Assert.False(game.Active("GameMenu/eggArray"));
            mask.OnPointerClick(new PointerEventData(EventSystem.current) { position = new Vector2(310, 290) });
            game.Run(1.2f);
            Assert.True(game.Active("GameMenu/eggArray"));
        }
    }

    [Fact]
    public void PoolReusesObjectsAndEnergyReturnsItself()
    {
        using (var game = new TestGame())
        {
            game.FinishGuide();
            game.Config.is_layed = false;
            // Accelerating while not laid sends out between 5 and 9 energy pieces, each with a
            // Rigidbody. Within 2 s each piece is inactive and its Rigidbody is gone.
            game.Click("MainUI/accelerateBtn");
            var energies = Object.FindObjectsOfType<Energy>();
            Assert.InRange(energies.Length, 5, 9);
            Assert.All(energies, e => Assert.NotNull(e.GetComponent<Rigidbody>()));
            game.Run(2);
            Assert.All(energies, e => Assert.False(e.gameObject.activeSelf));
            Assert.All(energies, e => Assert.Null(e.GetComponent<Rigidbody>()));

            var pool = ObjectPool.instance;
            var prefab = new GameObject("ball");
            // One instance is preloaded, so the second GetObject needs a new object. Both keep the
            // prefab's name, without "(Clone)", and take the given position.
            pool.Preload(prefab, 1, null);
            var first = pool.GetObject(prefab, new Vector3(1, 2), Quaternion.identity, null);
            var second = pool.GetObject(prefab, Vector3.zero, Quaternion.identity, null);
            Assert.NotSame(first, second);
            Assert.Equal(new[] { "ball", "ball" }, new[] { first.name, second.name });
            Assert.Equal(new Vector3(1, 2), first.transform.position);
            // With no delay, PutObject deactivates the object at once, and the next GetObject
            // hands that same object back.
            pool.PutObject(first, 0);
            Assert.False(first.activeSelf);
            Assert.Same(first, pool.GetObject(prefab, Vector3.zero, Quaternion.identity, null));
            // With MaxCount at -1 the returned object is destroyed after its 0.5 s delay instead
            // of being kept.
            pool.MaxCount = -1;
            pool.PutObject(second, 0.5f);
            game.Run(0.6f);
            Assert.True(second == null);
        }
    }
}
