/*
 * Walks the friends screen end to end with approve mode cleared. Each test plays the guide and
 * opens the list from the low bar. It then checks row order and the countdown, the steal screen,
 * crediting after a steal, or the add-friend routes. Rows are read back from the scene, while
 * FriendManager is queried separately for its order.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Job 9: friends and stealing eggs, with isApprove cleared by the test.</summary>
public class FriendTests
{
    /// <summary>
    /// Leaves every test on a freshly loaded friend list, with the guide already done.
    /// </summary>
    static TestGame OpenFriends()
    {
        var game = new TestGame(approve: false);
        game.FinishGuide();
        game.Click("lowBar/stealEggBtn");
        return game;
    }

    /// <summary>
    /// Returns the rows in sibling order, so index 0 is the top row shown.
    /// </summary>
    static FriendItem[] Items(TestGame game)
    {
        Transform content = game.Find("FriendUI/content").transform;
        return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<FriendItem>()).ToArray();
    }

    [Fact]
    public void FriendListShowsEachFriendOnceWithAvatarNameAndCountdown()
    {
        using (var game = OpenFriends())
        {
            Assert.Contains("PostRequest, url: game/egg/friends", game.Log);
            var items = Items(game);
            Assert.Equal(new[] { "小红", "小明", "小刚" }, items.Select(i => i.nameText.text));
            // Next-friend lookup follows the row order, and after the last friend it returns null.
            Assert.Equal("小明", FriendManager.GetInstance().GetNextFriendInfo("小红").nickname);
            Assert.Null(FriendManager.GetInstance().GetNextFriendInfo("小刚"));
            Assert.Equal(8, items[0].headIcon.sprite.texture.width);
            Assert.Equal("1:00:00", items[0].countDownText.text);
            // One simulated second later the countdown drops its zero hour field, so 1:00:00
            // becomes 59:59.
            game.Run(1);
            Assert.Equal("59:59", items[0].countDownText.text);
            // Reopening the tab must not append the rows again: the count stays at three, not six.
            game.Click("lowBar/homePageBtn");
            game.Click("lowBar/stealEggBtn");
            Assert.Equal(3, Items(game).Length);
        }
    }

    [Fact]
    public void StealScreenShowsTheFriendsEggsAndAnUnknownFriendStaysOnTheList()
    {
        using (var game = OpenFriends())
        {
            var jo = new JSONObject();
            jo.AddField("nickname", "小明");
            // Steals from the second friend directly through SentManager. Clicking that friend's
            // row afterwards gives the logged failure for an unknown friend, and FriendUI stays
            // open.
            SentManager.GetInstance().PostRequest("game/egg/stealegg", jo);
            game.Run(0.2f);
            Items(game)[1].stealEggBtn.OnPointerClick(null);
            game.Run(0.2f);
            Assert.Contains("偷蛋失败：好友不存在", game.Log);
            Assert.True(game.Active("FriendUI"));

            // The unindexed path is expected to hit the first row, so StealUI shows the first
            // friend and hides both FriendUI and MainUI.
            game.Click("FriendUI/content/friendItem(Clone)/stealEggBtn");
            Assert.Equal("小红", game.Text("StealUI/nameText"));
            Assert.False(game.Active("FriendUI"));
            Assert.False(game.Active("MainUI"));
            Assert.True(game.Active("GameMenu/eggArray/egg1/imageEgg"));
            Assert.False(game.Active("GameMenu/eggArray/egg3/imageEgg"));
        }
    }

    [Fact]
    public void StealingCreditsThePlayerAndBackReturnsHomeWithTheOwnEggs()
    {
        using (var game = OpenFriends())
        {
            // Captures the player's own egg types first, so the back button can be checked to
            // restore them in slot order.
            var own = game.Config.eggs.Select(e => e.egg_type).ToArray();
            game.Click("FriendUI/content/friendItem(Clone)/stealEggBtn");
            game.Click("StealUI/stealBtn");
            Assert.Equal("偷到红包 +5", Object.FindObjectsOfType<ToastUI>().Single().msgText.text);
            Assert.DoesNotContain(FriendManager.GetInstance().FriendDic[0], f => f.nickname == "小红");
            game.Click("StealUI/backBtn");
            Assert.False(game.Active("StealUI"));
            Assert.True(game.Active("MainUI"));
            Assert.True(game.Active("lowBar"));
            Assert.True(game.Main.chickenText.activeSelf);
            Assert.Equal(own, game.Main.eggArray.Select(e => e.fItem.egg_type));
            // 105 is the guide's 100 plus the 5 from the steal toast.
            Assert.Equal(105, game.Config.total_packet);
        }
    }

    [Fact]
    public void AddFriendButtonsPostTheirRoutesAndTheNextListShowsTheNewFriend()
    {
        using (var game = OpenFriends())
        {
            // With approve off, this button plays a video first. With isApprove set, it posts at
            // once, so only the log after mark is searched.
            game.Click("FriendUI/addProFriendBtn");
            Assert.Contains("视频广告已看完", game.Log);
            game.Main.isApprove = true;
            int mark = game.Log.Length;
            game.Click("FriendUI/addProFriendBtn");
            Assert.DoesNotContain("视频广告已看完", game.Log.Substring(mark));
            Assert.Contains("PostRequest, url: game/egg/addprofriend", game.Log.Substring(mark));
            game.Click("FriendUI/addPerFriendBtn");
            Assert.Contains("PostRequest, url: game/egg/addperfriend", game.Log);
            game.Click("lowBar/homePageBtn");
            game.Click("lowBar/stealEggBtn");
            Assert.Equal(new[] { "好友1", "好友2" }, Items(game).Skip(3).Select(i => i.nameText.text));
        }
    }
}
