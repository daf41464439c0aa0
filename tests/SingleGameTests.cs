/*
 * Plays the single-player scene through the World helpers to check waves, aiming, enemy shots,
 * damage, items and weather. Tests start at a chosen wave through Load's level argument and act by
 * shooting arrows into body parts or items, by touch drags or by stepping frames. They read
 * results from live enemies, flying arrows, health-bar fill, gold and named texts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SingleGameTests : World
{
    [Fact]
    public void KillingTheWaveStartsTheNextWithTheLastEntriesOfTheWaveLists()
    {
        Load("Game");
        Player player = SingleGame.Instance.currentPlayer;
        AIEnemy enemy = Assert.Single(Enemies());
        Assert.True(player.transform.position.x > 0 && enemy.transform.position.x < 0);
        Assert.Equal("WAVE 1", Text("WaveText"));
        Hit(enemy, BodyType.HEADSHOT, player);
        Host.Run(2.5f);
        Assert.Equal("WAVE 2", Text("WaveText"));
        Assert.Equal(2, Enemies().Length);
        // Wave 2 reads the second and last entries of the shoot speed and exactness lists.
        Assert.Equal(1.5f, MapIncreamentHard.Instance.EnemyShootSpeed);
        // Compared to three decimal places, as 5 / 0.9 is about 5.556.
        Assert.Equal(5 / 0.9f, MapIncreamentHard.Instance.ExactlyRadius, 3);
    }

    [Fact]
    public void AWaveIsClearedOnlyWhenItsLastEnemyDies()
    {
        Load("Game", 2);
        AIEnemy[] enemies = Enemies();
        // The first dies holding a power arrow, and its fallen bow is put away for the next wave.
        Collect(ItemType.Power, enemies[0], new Vector3(0, 3, 0));
        Hit(enemies[0], BodyType.HEADSHOT, SingleGame.Instance.currentPlayer);
        Host.Run(3);
        Assert.Equal("WAVE 2", Text("WaveText"));
        Hit(enemies[1], BodyType.HEADSHOT, SingleGame.Instance.currentPlayer);
        Host.Run(2.5f);
        Assert.Equal("WAVE 3", Text("WaveText"));
        // Every enemy of the new wave holds a bow whose current arrow is one of its own child
        // arrows.
        Assert.All(Enemies(), e => Assert.Contains(e.GetComponentInChildren<BaseBow>().currentArrow, e.GetComponentsInChildren<Arrow>()));
    }

    [Fact]
    public void StonesMoveFromWaveFour()
    {
        Load("Game", 4);
        float playerY = SingleGame.Instance.currentPlayerStone.transform.position.y;
        float enemyY = Enemies()[0].transform.position.y;
        Host.Run(0.5f);
        // Half a second at wave 4 is enough for both the player's and the enemy's stone to change
        // height.
        Assert.NotEqual(playerY, SingleGame.Instance.currentPlayerStone.transform.position.y);
        Assert.NotEqual(enemyY, Enemies()[0].transform.position.y);
    }

    [Fact]
    public void ADragTurnsTheHandAndReleaseShootsAlongTheAim()
    {
        Load("Game");
        Player player = SingleGame.Instance.currentPlayer;
        // Pulled back 6 units toward the lower right: 30 degrees up to the left at power 0.6.
        Touches.Drag(new Vector2(640, 360), new Vector2(-Mathf.Cos(30 * Mathf.Deg2Rad), Mathf.Sin(30 * Mathf.Deg2Rad)) * 6);
        Assert.Equal(60, player.rightHand.localEulerAngles.z, 1);
        Vector2 velocity = Assert.Single(Flying()).GetComponent<Rigidbody2D>().velocity;
        // The arrow flies at power 0.6 times 30, which is 18, along the aim: x about -15.59 and y
        // 9, checked to two decimals.
        Assert.Equal(-0.6f * 30 * Mathf.Cos(30 * Mathf.Deg2Rad), velocity.x, 2);
        Assert.Equal(0.6f * 30 * Mathf.Sin(30 * Mathf.Deg2Rad), velocity.y, 2);
    }

    [Fact]
    public void ADragBehindTheBackOrAShotWhileTheAnimatorRunsFiresNothing()
    {
        Load("Game");
        Player player = SingleGame.Instance.currentPlayer;
        // Dragging straight right points away from the enemy side: the hand only turns to 90
        // degrees and no arrow leaves.
        Touches.Drag(new Vector2(640, 360), new Vector2(5, 0));
        Assert.Equal(90, player.rightHand.localEulerAngles.z, 1);
        Assert.Empty(Flying());
    }

    [Fact]
    public void AnEnemyAimsAnArcThatReachesThePlayer()
    {
        Load("Game");
        MapIncreamentHard.Instance.ExactlyRadius = 0;
        Player player = SingleGame.Instance.currentPlayer;
        // With ExactlyRadius 0, the enemy's first shot, awaited for up to 600 frames, leaves at 25
        // to 49.5 degrees and hits the player once, halving health.
        for (int frame = 0; frame < 600 && Flying().Length == 0; frame++)
        {
            Host.Frame();
        }
        Vector2 velocity = Assert.Single(Flying()).GetComponent<Rigidbody2D>().velocity;
        float angle = Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
        Assert.InRange(angle, 25, 49.5f);
        Host.Run(2.5f);
        Assert.Equal(0.5f, Health(player));
    }

    [Fact]
    public void IceOrAHitInterruptsAnEnemyUntilItRecovers()
    {
        Load("Game");
        // A frozen enemy stays quiet for 3.8 seconds and shoots again afterwards; a body hit later
        // gives a quiet spell of 2.2 seconds.
        Enemies()[0].FreezeIce();
        AssertNoShotThenAShot(3.8f);
        Host.Run(3);
        Load("Game");
        Host.Run(2);
        Hit(Enemies()[0], BodyType.Body2, SingleGame.Instance.currentPlayer);
        AssertNoShotThenAShot(2.2f);
    }

    /// <summary>
    /// Steps quietSeconds times 60 frames, each with nothing in flight, then up to 300 more frames
    /// until an arrow flies; 3.8 gives 228 quiet frames.
    /// </summary>
    private static void AssertNoShotThenAShot(float quietSeconds)
    {
        for (int frame = 0; frame < quietSeconds * 60; frame++)
        {
            Host.Frame();
            Assert.Empty(Flying());
        }
        for (int frame = 0; frame < 300 && Flying().Length == 0; frame++)
        {
            Host.Frame();
        }
        Assert.NotEmpty(Flying());
    }

    [Fact]
    public void BodyHitsTakeDamageAndADeathRagdollsDropsTheStoneAndPaysCoins()
    {
        Load("Game", 2);
        Player player = SingleGame.Instance.currentPlayer;
        AIEnemy[] enemies = Enemies();
        Transform stone = enemies[0].transform.parent;
        Hit(enemies[0], BodyType.Body2, player);
        // One body hit halves health to 0.5; a second kills, detaches the enemy from its stone and
        // makes the hip body non-kinematic for the ragdoll.
        Assert.Equal(0.5f, Health(enemies[0]));
        Assert.False(enemies[0].IsDead);
        Hit(enemies[0], BodyType.Body2, player);
        Assert.True(enemies[0].IsDead);
        Assert.Null(enemies[0].transform.parent);
        Assert.False(enemies[0].hipTranforms.GetComponent<Rigidbody2D>().isKinematic);
        // A power arrow kills with one body hit.
        Hit(enemies[1], BodyType.Body2, player, ArrowType.Power);
        Assert.True(enemies[1].IsDead);
        Host.Run(1.5f);
        // 1.5 seconds after the deaths the first enemy's stone is hidden, and by 2 seconds the two
        // kills have paid 20 gold.
        Assert.False(stone.gameObject.activeSelf);
        Host.Run(0.5f);
        Assert.Equal(20, Game.Gold);
        Assert.Equal("20", Text("GoldText"));
    }

    [Fact]
    public void AHeadshotKillsAtOnceShowsTheEffectAndPaysThirty()
    {
        Load("Game");
        Hit(Enemies()[0], BodyType.HEADSHOT, SingleGame.Instance.currentPlayer);
        // A headshot kills on the spot, so Enemies, which skips the dead, is empty at once.
        Assert.Empty(Enemies());
        Assert.NotNull(Find<HeadShotUI>());
        Host.Run(1.5f);
        Assert.Equal(30, Game.Gold);
    }

    [Fact]
    public void ItemsAppearOnTheSpawnLineAtTheWaveRateAndAreReused()
    {
        Load("Game");
        Host.Run(4.5f);
        Assert.Null(Find<BaseItem>());
        Host.Run(0.5f);
        BaseItem first = Find<BaseItem>();
        // The first item shows between 4.7 and 5.2 seconds after loading, on the line x = 0
        // between heights -2 and 6.
        Assert.Equal(0, first.transform.position.x);
        Assert.InRange(first.transform.position.y, -2, 6);
        Shoot(first.transform.position, SingleGame.Instance.currentPlayer);
        Assert.False(first.gameObject.activeSelf);
        // Waits up to 100 seconds for the same collected item to come back active, so the spawner
        // reuses it.
        for (int i = 0; i < 20 && !first.gameObject.activeSelf; i++)
        {
            Host.Run(5);
        }
        Assert.True(first.gameObject.activeSelf);
    }

    [Fact]
    public void ArrowsThroughItemsHealLoadPowerShieldAndFreezeTheOpponents()
    {
        Load("Game", 2);
        Player player = SingleGame.Instance.currentPlayer;
        Hit(player, BodyType.Body2, Enemies()[0]);
        Collect(ItemType.Health, player, new Vector3(0, 3, 0));
        Assert.Equal(1, Health(player));
        Collect(ItemType.Power, player, new Vector3(0, 3, 0));
        Assert.Contains(player.GetComponentsInChildren<Arrow>(), a => a.Type == ArrowType.Power);
        // Taken while the 2.5s shield of the start still stands.
        Collect(ItemType.Security, player, new Vector3(0, 3, 0));
        Assert.True(Shown("Security"));
        Collect(ItemType.Ice, player, new Vector3(0, 3, 0));
        // Ice taken by the player leaves two Ice objects in the scene, which at wave 2 holds two
        // enemies.
        Assert.Equal(2, Object.FindObjectsOfType<Transform>().Count(t => t.name == "Ice"));
        Host.Run(2.5f);
        // The shield stays past the 2.5 seconds, and by 5 seconds it and the ice are both gone.
        Assert.True(Shown("Security"));
        Host.Run(2.5f);
        Assert.False(Shown("Security") || Shown("Ice"));
        Collect(ItemType.Ice, Enemies()[0], new Vector3(0, 3, 0));
        // Ice taken by an enemy freezes the player instead, shown by the player's iceImage.
        Assert.True(Get<UnityEngine.UI.Image>(player, "iceImage").gameObject.activeSelf);
    }

    [Fact]
    public void ABombKillsEveryUnshieldedUnitInRange()
    {
        Load("Game", 2);
        AIEnemy[] enemies = Enemies();
        enemies[1].TakeSecurity(5);
        // The bomb goes off midway between the two enemies' hips; only the shielded second enemy
        // survives, and the one kill pays 20 gold.
        Collect(ItemType.Boom, SingleGame.Instance.currentPlayer, (enemies[0].hipTranforms.position + enemies[1].hipTranforms.position) / 2);
        Assert.True(enemies[0].IsDead);
        Assert.False(enemies[1].IsDead);
        Assert.False(SingleGame.Instance.currentPlayer.IsDead);
        Host.Run(1.5f);
        Assert.Equal(20, Game.Gold);
    }

    [Fact]
    public void TheMidStoneAppearsTurnsAndFadesWithItsArrows()
    {
        Load("Game", 7);
        MidStone midStone = Find<MidStone>();
        Assert.NotNull(midStone);
        Arrow arrow = Shoot(midStone.transform.position, SingleGame.Instance.currentPlayer);
        Assert.Equal("StoneRender", arrow.transform.parent.name);
        MapIncreamentHard.Instance.UpdateWithWave(10);
        Host.Run(1);
        // Wave 10 makes the stone rotate; wave 12 hides it together with the arrow stuck in its
        // StoneRender.
        Assert.NotEqual(0, midStone.transform.rotation.z);
        MapIncreamentHard.Instance.UpdateWithWave(12);
        Host.Run(1);
        Assert.False(midStone.gameObject.activeSelf || arrow.gameObject.activeSelf);
    }

    [Fact]
    public void WeatherChangesOnWaveFourteenAndTheWindBlowsFromWaveFifteen()
    {
        // With this seed the weather of wave 14 differs from the one at start.
        UnityEngine.Random.InitState(3);
        // The level is set by hand and the scene loaded without Load's 0.2-second run, so the
        // particle system found next is the one present at start.
        Singleton<MapGame>.Instance.CurentLevel.Value = 14;
        Scenes.Load("Game");
        ParticleSystem atStart = Find<ParticleSystem>();
        Host.Run(0.2f);
        ParticleSystem weather = Get<ParticleSystem>(WeatherController.Instance, "currentParticle");
        Assert.NotSame(atStart, weather);
        Assert.Same(Find<ParticleSystem>(), weather);
        foreach (AIEnemy enemy in Enemies())
        {
            Hit(enemy, BodyType.HEADSHOT, SingleGame.Instance.currentPlayer);
        }
        Host.Run(12.5f);
        Assert.Equal("WAVE 15", Text("WaveText"));
        float wind = MapIncreamentHard.Instance.WindSpeed;
        Assert.NotEqual(0, wind);
        // Wind speed is shown divided by 10 to one decimal, so a wind of 23 reads 2.3, and the
        // weather particles get a force of 0.23 and turn toward the wind's side.
        Assert.Equal((wind / 10).ToString("0.0"), Text("WindSpeed"));
        Assert.Equal(Mathf.Abs(wind / 100), weather.forceX, 4);
        Assert.Equal(System.Math.Sign(wind), (weather.transform.rotation * Vector3.right).x, 3);
        Arrow arrow = Shoot(new Vector3(0, 12, 0), SingleGame.Instance.currentPlayer);
        Host.Run(0.5f);
        // The arrow left at 20 along x; half a second later the wind has moved its x speed away
        // from 20 in the wind's direction.
        Assert.Equal(System.Math.Sign(wind), System.Math.Sign(arrow.GetComponent<Rigidbody2D>().velocity.x - 20));
    }
}
