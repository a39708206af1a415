using UnityEngine;

/// <summary>
/// The shield absorbs one enemy contact. Once the player has a shield level, a shield that is down
/// charges again after chargeTime / level seconds.
/// </summary>
public class ShieldArcade : MonoBehaviour
{
    public PlayerArcade player;
    public float chargeTime = 10f;

    [System.NonSerialized] public bool activated = false;

    float elapsedTime;

    // Update is called once per frame
    void Update()
    {
        if (player.shield > 0 && !activated)
        {
            elapsedTime += Time.deltaTime;
            if (elapsedTime >= chargeTime / player.shield)
            {
                activated = true;
            }
        }
    }

    public void DesactivateShield()
    {
        activated = false;
        elapsedTime = 0;
    }
}
