using UnityEngine;

/// <summary>
/// The dragon breath: made 4 units from the player toward the target, it moves on along the line
/// from the player to the target and burns every enemy it touches, as the shadow ball does, for a
/// shorter time.
/// </summary>
public class SouffleDraconiqueArcade : BalleOmbreArcade
{
    public void Initialisation(GameObject target, int damage, Vector3 playerPos)
    {
        direction = (target.transform.position - playerPos).normalized;
        this.damage = damage;
    }
}
