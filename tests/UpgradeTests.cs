/*
 * Tests the level-up panel and the upgrades chosen from it. GiveExp(20) triggers a level-up that
 * freezes time, shows panelLv and sets player.inUI until a choice such as MoreFireBall clears all
 * three. The other tests unlock the shield or glacial aura and step the scene to check recharge
 * timers and enemy speed.
 */
using UnityEngine;
using Xunit;

public partial class ArcadeTests
{
    [Fact]
    public void ALevelUpPausesUntilAChoiceAndMoreFireBallShootsTwoEnemies()
    {
        Clear();
        player.fireBallEnabled = false;
        EnemyArcade left = Enemy(15, 17), right = Enemy(17, 17);
        Hold(left, right);
        manager.GiveExp(20);
        Assert.Equal((0f, true, true), (Time.timeScale, ui.panelLv.activeSelf, player.inUI));

        // While the choice is open, the player neither casts nor takes a click.
        player.fireBallEnabled = true;
        Click(20, 16);
        ArcadeScene.Play(1);
        // Fictive life still at 1 shows that neither enemy was targeted while the panel was open.
        Assert.Equal((1, 1), (left.fictiveLife, right.fictiveLife));

        ui.MoreFireBall();
        Assert.Equal((1f, false, false), (Time.timeScale, ui.panelLv.activeSelf, player.inUI));
        Frame();
        // Within one frame both fictive lives reach 0, so two fireballs were aimed at once.
        Assert.Equal((0, 0), (left.fictiveLife, right.fictiveLife));
        ArcadeScene.Play(1);
        // x stays 16 because the click toward x 20 came while the panel was open.
        Assert.Equal(16, player.transform.position.x);
    }

    [Fact]
    public void AChargedShieldTakesOneContactAndChargesAgain()
    {
        Clear();
        player.fireBallEnabled = false;
        ui.Shield();
        ui.Shield();
        ShieldArcade shield = player.shieldGo.GetComponent<ShieldArcade>();
        ArcadeScene.Play(4.9f);
        Assert.False(shield.activated);
        ArcadeScene.Play(0.2f);
        // The recharge completes between 4.9 and 5.1 seconds.
        Assert.True(shield.activated);

        EnemyArcade enemy = Enemy(16, 16);
        Frame();
        Assert.False(enemy);
        // The contact destroys the enemy, player life stays at 10 and the shield discharges.
        Assert.Equal((10, false), (player.life, shield.activated));
        ArcadeScene.Play(5.1f);
        Assert.True(shield.activated);
    }

    [Fact]
    public void GlacialAuraHalvesTheSpeedOfAnEnemyInsideIt()
    {
        Clear();
        player.fireBallEnabled = false;
        ui.GlacialAura();
        Frame();
        EnemyArcade enemy = Enemy(17, 16);
        Frame();
        Assert.Equal(0.75f, enemy.GetComponent<EnemyBasicMoveArcade>().speed, 3);
        enemy.transform.position = new Vector3(19, 16, -1);
        Frame();
        // Outside the aura the speed is 1.5, so the 0.75 inside it is half.
        Assert.Equal(1.5f, enemy.GetComponent<EnemyBasicMoveArcade>().speed, 3);
    }
}
