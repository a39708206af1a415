using UnityEngine;

/// <summary>
/// Scales the boss health bar along x and opens the boss upgrade choice when the boss dies.
/// </summary>
public class UIBossLife : MonoBehaviour
{
    public GameObject life;

    public EnemyArcade boss;

    public void setLifeUI()
    {
        if (boss.life > 0)
        {
            // The x scale is the ratio of remaining life, so 125 of 250 gives 0.5. initialLife
            // must be set before the first hit.
            float newXScale = (float)boss.life / boss.initialLife;

            // Modifier uniquement la composante x de l'échelle locale
            life.transform.localScale = new Vector3(newXScale, life.transform.localScale.y, life.transform.localScale.z);
        }
    }

    private void OnDestroy()
    {
        // Only the boss's death opens the choice, not the scene's unload or the application's quit.
        if (boss.life <= 0)
        {
            GameObject.Find("GameManager").GetComponent<GameManagerArcade>().uiUpgrade.SelectUpgradeBoss();
        }
    }
}
