/*
 * Plays the two-player scene, where player A stands on the right and player B on the left. The
 * tests check drag control by screen half, scoring and respawns, which side an item acts on, and
 * how the map hardens until a side reaches its win target. Side picks the living player with a
 * tag, so after a respawn it returns the fresh player.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class VersusTests : World
{
    /// <summary>
    /// FirstOrDefault gives null when no living player has the tag.
    /// </summary>
    private static Player Side(string tag)
    {
        return Object.FindObjectsOfType<Player>().FirstOrDefault(p => p.CompareTag(tag) && !p.IsDead);
    }

    [Fact]
    public void EachPlayerDragsOnTheirHalfAndADeathScoresForTheOther()
    {
        Load("VsGame");
        Player a = Side(TAGS.PlayerA), b = Side(TAGS.PlayerB);
        Assert.True(a.transform.position.x > 0 && b.transform.position.x < 0);
        // A drag from screen x 320 is on the left half, so it turns only B's hand, to 60 degrees.
        Touches.Drag(new Vector2(320, 360), new Vector2(Mathf.Cos(30 * Mathf.Deg2Rad), Mathf.Sin(30 * Mathf.Deg2Rad)) * 5);
        Assert.Equal(60, b.rightHand.localEulerAngles.z, 1);
        Assert.Equal(90, a.rightHand.localEulerAngles.z, 1);
        for (int shot = 0; shot < 4 && !b.IsDead; shot++)
        {
            // A shoots at B's hips from the right half, up to four times two seconds apart, until
            // B dies.
            Touches.Shoot(a, b.hipTranforms.position, new Vector2(960, 360), 50);
            Host.Run(2);
        }
        Assert.True(b.IsDead);
        Assert.Equal("1", Text("ScoreA"));
        Host.Run(1);
        Assert.NotSame(b, Side(TAGS.PlayerB));
        Assert.True(Side(TAGS.PlayerB).transform.position.x < 0);
    }

    [Fact]
    public void ItemsWorkOnTheCollectorOrItsOpponent()
    {
        Load("VsGame");
        Player a = Side(TAGS.PlayerA), b = Side(TAGS.PlayerB);
        // Ice freezes the collector's opponent, while health heals the collector.
        Collect(ItemType.Ice, a, new Vector3(0, 3, 0));
        Assert.True(Get<UnityEngine.UI.Image>(b, "iceImage").gameObject.activeSelf);
        Assert.False(Get<UnityEngine.UI.Image>(a, "iceImage").gameObject.activeSelf);
        Hit(a, BodyType.Body2, b);
        Collect(ItemType.Health, a, new Vector3(0, 3, 0));
        Assert.Equal(1, Health(a));
    }

    [Fact]
    public void TheMapHardensByMatchAndTheWinTargetEndsTheGame()
    {
        Load("VsGame");
        GameObject midStone = Get<GameObject>(Find<MultiplyGame>(), "midStone");
        for (int match = 1; match <= 10; match++)
        {
            Hit(Side(TAGS.PlayerB), BodyType.HEADSHOT, Side(TAGS.PlayerA));
            Host.Run(1.6f);
            // The mid stone appears from the sixth match and turns from the eighth; at the fourth
            // the stones already move.
            Assert.Equal(match >= 6, midStone.activeSelf);
            Assert.Equal(match >= 8, midStone.transform.rotation.z != 0);
            if (match == 4)
            {
                float y = Side(TAGS.PlayerA).transform.position.y;
                Host.Run(0.2f);
                Assert.NotEqual(y, Side(TAGS.PlayerA).transform.position.y);
            }
        }
        // Ten straight wins for A end the game.
        Assert.Equal("PLAYER 1 WIN!", Text("WinInfo"));
        Click("ReplayButton");
        Host.Run(0.1f);
        Assert.Contains("Interstitial shown", log.ToString());
        Assert.Equal("0", Text("ScoreA"));
        Load("VsGame");
        for (int match = 1; match <= 10; match++)
        {
            Hit(Side(TAGS.PlayerA), BodyType.HEADSHOT, Side(TAGS.PlayerB));
            Host.Run(1.6f);
        }
        Assert.Equal("PLAYER 2 WIN!", Text("WinInfo"));
        Click("MenuButton");
        Host.Frame();
        Assert.Equal("Home", SceneManager.GetActiveScene().name);
    }
}
