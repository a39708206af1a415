using UnityEngine;

/// <summary>
/// The glacial aura, a trigger around the player: an enemy inside it moves at half speed. The aura
/// grows with its level.
/// </summary>
public class GlacialAuraArcade : MonoBehaviour
{
    public PlayerArcade player;
    public float scaleByLevel = 2f;

    // Update is called once per frame
    void Update()
    {
        float scale = scaleByLevel * player.glacialAura;
        transform.localScale = new Vector3(scale, scale, 1);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<EnemyBasicMoveArcade>() != null)
        {
            collision.GetComponent<EnemyBasicMoveArcade>().speed /= 2;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<EnemyBasicMoveArcade>() != null)
        {
            collision.GetComponent<EnemyBasicMoveArcade>().speed *= 2;
        }
    }
}
