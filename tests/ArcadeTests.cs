using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static scene: tests play it one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test loads ArcadeScene and plays its frames, as the host does; its first frame spawns the
/// first wave.
/// </summary>
public partial class ArcadeTests
{
    GameManagerArcade manager => ArcadeScene.manager;
    PlayerArcade player => ArcadeScene.player;
    UIUpgrade ui => ArcadeScene.uiUpgrade;

    public ArcadeTests()
    {
        Random.InitState(1);
        Time.timeScale = 1;
        ArcadeScene.Load();
        Frame();
    }

    static void Frame() => ArcadeScene.Play(1 / 60f);

    static List<EnemyArcade> Enemies() => Engine.objects.Select(o => o.GetComponent<EnemyArcade>()).Where(e => e).ToList();

    // Takes the enemies off the field, so that a test has it to itself.
    static void Clear()
    {
        foreach (EnemyArcade enemy in Enemies())
        {
            Object.Destroy(enemy.gameObject);
        }
    }

    // An enemy made as GameManagerArcade makes it.
    EnemyArcade Enemy(float x, float y, int life = 1)
    {
        EnemyArcade enemy = Object.Instantiate(manager.enemyBasic, new Vector3(x, y, -1), Quaternion.identity).GetComponent<EnemyArcade>();
        enemy.Initialisation(life);
        return enemy;
    }

    // Plays a frame, in which the enemies start and enter their zones, then holds them still.
    static void Hold(params EnemyArcade[] enemies)
    {
        Frame();
        foreach (EnemyArcade enemy in enemies)
        {
            enemy.GetComponent<EnemyBasicMoveArcade>().speed = 0;
        }
    }

    MiniQuad Zone(int x, int y) => manager.miniQuad[x, y].GetComponent<MiniQuad>();

    static int ZoneOf(float coordinate) => (int)System.MathF.Round(coordinate / 4);

    static void Click(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButtonDown = 1;
        Frame();
    }

    // Plays until the next wave spawns; returns its enemies and the seconds it took.
    (List<EnemyArcade> enemies, float seconds) NextWave()
    {
        int wave = manager.waveSpawned;
        int frames = 0;
        for (; manager.waveSpawned == wave; frames++)
        {
            Frame();
        }
        return (Enemies(), frames / 60f);
    }

    static void AssertHeading(Vector3 expected, Vector3 moved)
    {
        Assert.Equal(expected.normalized.x, moved.normalized.x, 2);
        Assert.Equal(expected.normalized.y, moved.normalized.y, 2);
    }

    [Fact]
    public void FirstFrameFindsThePlayersZoneAndSpawnsFiveEnemiesThreeZonesAwayOnOneSide()
    {
        Assert.Equal((4, 4), (manager.x, manager.y));
        Assert.Equal((4, 4), (player.x, player.y));
        var zones = Enemies().Select(e => (x: ZoneOf(e.transform.position.x), y: ZoneOf(e.transform.position.y))).ToList();
        Assert.Equal(5, zones.Count);
        Assert.All(zones, z => Assert.Equal(3, System.Math.Max(System.Math.Abs(z.x - 4), System.Math.Abs(z.y - 4))));
        Assert.True(zones.All(z => z.x == zones[0].x) || zones.All(z => z.y == zones[0].y));
    }

    [Fact]
    public void WavesComeEachIntervalWithMoreAndStrongerEnemies()
    {
        Clear();
        manager.waveSpawned = 5;
        var (wave, seconds) = NextWave();
        Assert.Equal(15, seconds, 0);
        Assert.Equal(5, wave.Count);
        Assert.All(wave, e => Assert.Equal(6, e.life));

        // Past the 6th wave, one more enemy, and the interval shrinks by 6 / 2.
        Clear();
        (wave, seconds) = NextWave();
        Assert.Equal(12, seconds, 0);
        Assert.Equal(6, wave.Count);
        Assert.All(wave, e => Assert.Equal(7, e.life));

        // Below 10 the interval is 10, or 8 past level 20.
        Clear();
        for (int i = 0; i < 21; i++)
        {
            manager.GiveExp(100000);
        }
        ui.MoreDamage();
        (_, seconds) = NextWave();
        Assert.Equal(10, seconds, 0);

        // From wave 20, life is also multiplied by wave / 20.
        Clear();
        manager.waveSpawned = 45;
        (wave, seconds) = NextWave();
        Assert.Equal(8, seconds, 0);
        Assert.All(wave, e => Assert.Equal(92, e.life));
    }

    [Fact]
    public void EnemiesHomeNearThePlayerKeepTheirHeadingFarAndSpeedUpEveryFiveWaves()
    {
        Clear();
        player.fireBallEnabled = false;
        manager.waveSpawned = 12;
        EnemyArcade near = Enemy(24, 16), far = Enemy(32, 32);
        Frame();
        manager.waveSpawned = 1000;
        EnemyArcade fastest = Enemy(0, 32);
        Frame();
        Assert.True(near.GetComponent<EnemyBasicMoveArcade>().accurateFollow);
        Assert.False(far.GetComponent<EnemyBasicMoveArcade>().accurateFollow);
        Assert.Equal(1.9f, far.GetComponent<EnemyBasicMoveArcade>().speed, 3);
        Assert.Equal(9.5f, fastest.GetComponent<EnemyBasicMoveArcade>().speed, 3);

        // The player moves: the near enemy follows, the far one keeps its heading.
        player.transform.position = new Vector3(16, 32, -1);
        Frame();
        Vector3 nearFrom = near.transform.position, farFrom = far.transform.position;
        ArcadeScene.Play(0.5f);
        AssertHeading(player.transform.position - nearFrom, near.transform.position - nearFrom);
        AssertHeading(new Vector3(-1, -1, 0), far.transform.position - farFrom);
    }

    [Fact]
    public void EnemiesAreListedInOneZoneAndTargetsComeFromTheOwnZoneThenTheNeighbours()
    {
        Clear();
        // The enemy of the neighbouring zone (5, 4) is nearer, but the own zone comes first.
        EnemyArcade own = Enemy(14.3f, 14.3f), neighbour = Enemy(18.3f, 16), walker = Enemy(28, 16);
        Hold(own, neighbour, walker);
        Assert.Equal((0, 1), (own.fictiveLife, neighbour.fictiveLife));

        walker.transform.position = new Vector3(32, 16, -1);
        Frame();
        Assert.DoesNotContain(walker, Zone(7, 4).listEnemy);
        Assert.Contains(walker, Zone(8, 4).listEnemy);

        ArcadeScene.Play(2);
        Assert.Equal(0, neighbour.fictiveLife);

        // At a corner and at an edge of the grid.
        foreach (var (playerAt, enemyAt) in new[] { (new Vector3(1, 1, -1), new Vector3(5, 5, 0)), (new Vector3(16, 1, -1), new Vector3(20, 4, 0)) })
        {
            player.transform.position = playerAt;
            EnemyArcade enemy = Enemy(enemyAt.x, enemyAt.y);
            Hold(enemy);
            ArcadeScene.Play(2);
            Assert.Equal(0, enemy.fictiveLife);
        }
    }

    [Fact]
    public void RightClickMovesThePlayerToThePointAndACollisionStopsIt()
    {
        Clear();
        player.fireBallEnabled = false;
        Click(20, 16);
        ArcadeScene.Play(1);
        Assert.Equal(16 + 2.5f * 61 / 60, player.transform.position.x, 2);
        ArcadeScene.Play(1);
        Assert.Equal((20f, 16f), (player.transform.position.x, player.transform.position.y));

        EnemyArcade enemy = Enemy(22.5f, 16);
        Hold(enemy);
        Click(28, 16);
        ArcadeScene.Play(2);
        Assert.False(enemy);
        Assert.InRange(player.transform.position.x, 21.9f, 22.1f);
    }

    [Fact]
    public void AContactCostsLifeAndAtZeroTheGameIsOver()
    {
        Clear();
        player.fireBallEnabled = false;
        player.life = 4;
        EnemyArcade first = Enemy(16, 16);
        Frame();
        Assert.False(first);
        Assert.Equal(3, player.life);
        Assert.Equal((Color.red, 0.3f), (player.imgLife.color, player.imgLife.fillAmount));

        Enemy(16, 16).damage = 3;
        Frame();
        Assert.Equal(0, player.life);
        Assert.True(player.UIClose.activeSelf);
        Assert.Equal("Score\n4", manager.textScore.text);
        Assert.Equal(0, Time.timeScale);

        player.Retry();
        Assert.Equal(("ArcadeScene", 1f, 10), (SceneManager.activeSceneName, Time.timeScale, player.life));
        player.GoToCamp();
        Assert.Equal("CampScene", SceneManager.activeSceneName);
        Assert.Null(GameObject.Find("GameManager"));
    }

    [Fact]
    public void FireballKillsGiveExpAndScoreAndALevelUpCarriesTheRestOver()
    {
        Clear();
        manager.waveSpawned = 5;
        EnemyArcade first = Enemy(17, 17);
        Hold(first);
        ArcadeScene.Play(0.5f);
        Assert.False(first);
        Assert.Equal(("Lv.0", "12 / 20", 60), (manager.textLevel.text, manager.textExp.text, manager.score));

        Hold(Enemy(17, 17));
        ArcadeScene.Play(2);
        Assert.Equal(("Lv.1", "4 / 30", 120), (manager.textLevel.text, manager.textExp.text, manager.score));
        Assert.Equal(4f / 30, manager.imageToFill.fillAmount, 3);
    }

    [Fact]
    public void TheTenthWaveBringsABossWhoseBarFollowsItsLifeAndWhoseDeathOpensTheBossChoice()
    {
        Clear();
        manager.waveSpawned = 10;
        var (wave, _) = NextWave();
        EnemyArcade boss = wave.Single(e => e.GetComponent<UIBossLife>());
        Assert.Equal((6, 250), (wave.Count, boss.life));
        Frame();
        boss.TakeDamage(125);
        Assert.Equal(0.5f, boss.GetComponent<UIBossLife>().life.transform.localScale.x, 3);

        // Its 22 exp level up too: both choices are open, and time runs again after both.
        boss.TakeDamage(125);
        Frame();
        Assert.True(ui.panelBoss.activeSelf && ui.panelLv.activeSelf);
        ui.MoreDamage();
        Assert.Equal((0f, true), (Time.timeScale, player.inUI));
        ui.BalleOmbre();
        Assert.Equal((1f, false), (Time.timeScale, player.inUI));
        Assert.True(player.balleOmbreEnabled);
    }
}
