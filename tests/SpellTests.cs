/*
 * Tests the arcade spells on the shared ArcadeTests fixture. Each test resets the scene, unlocks a
 * spell through ui and places enemies. It then advances simulated time with ArcadeScene.Play and
 * checks enemy life, fictive life or the cooldown image. Turning fireBallEnabled off first keeps
 * the default fireball from adding its own damage.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public partial class ArcadeTests
{
    [Fact]
    public void AThreeLifeEnemySurvivesTwoFireballsAndDiesAtTheThird()
    {
        Clear();
        EnemyArcade enemy = Enemy(18, 17, 3);
        Hold(enemy);
        ArcadeScene.Play(1);
        Assert.Equal(2, enemy.life);
        ArcadeScene.Play(2);
        // The third fireball needs two more seconds after the second.
        Assert.Equal(1, enemy.life);
        ArcadeScene.Play(2);
        // Unity's bool conversion gives false for a destroyed object, so this checks that the
        // enemy was removed.
        Assert.False(enemy);
    }

    [Fact]
    public void LightStrikeHitsItsTargetAfterItsDelayEachInterval()
    {
        Clear();
        player.fireBallEnabled = false;
        ui.LightStrike();
        EnemyArcade enemy = Enemy(18, 17, 3);
        Hold(enemy);
        // Fictive life is already one below life before any time passes, so the strike is booked
        // at once, while real life drops only after the delay.
        Assert.Equal((3, 2), (enemy.life, enemy.fictiveLife));
        ArcadeScene.Play(0.6f);
        Assert.Equal(2, enemy.life);
        ArcadeScene.Play(2);
        Assert.Equal(1, enemy.life);
    }

    [Fact]
    public void ShadowBallHitsEveryEnemyInItsLineForDamageTimesLevel()
    {
        Clear();
        player.fireBallEnabled = false;
        ui.BalleOmbre();
        ui.BalleOmbre();
        EnemyArcade first = Enemy(17.5f, 16, 5), second = Enemy(21, 16, 5);
        Hold(first, second);
        ArcadeScene.Play(1.5f);
        // Two BalleOmbre calls reach level 2, so each enemy in the line loses 2 of its 5 lives,
        // leaving 3.
        Assert.Equal((3, 3), (first.life, second.life));
    }

    [Fact]
    public void KeyACastsTheBreathOnlyOnceItsCooldownIsOver()
    {
        Clear();
        player.fireBallEnabled = false;
        ui.SouffleDraconique();
        Image cooldown = player.imdDragonSouffleCd.GetComponent<Image>();
        EnemyArcade first = Enemy(21, 16, 3), second = Enemy(24, 16, 3);
        Hold(first, second);
        Assert.Equal(0, cooldown.fillAmount);

        Input.keyDown = KeyCode.A;
        ArcadeScene.Play(1 / 60f);
        // One frame after pressing A the cooldown image is full, which marks the breath as on
        // cooldown.
        Assert.Equal(1, cooldown.fillAmount, 2);
        ArcadeScene.Play(1.5f);
        Assert.Equal((2, 2), (first.life, second.life));

        Input.keyDown = KeyCode.A;
        ArcadeScene.Play(1.5f);
        // A second press during the cooldown casts nothing, so both lives stay at 2.
        Assert.Equal((2, 2), (first.life, second.life));
    }
}
