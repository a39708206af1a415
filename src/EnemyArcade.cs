/*
 * Holds an enemy's hit points and experience reward. GameManagerArcade calls Initialisation right
 * after spawning it, and TakeDamage, on the killing hit, takes the enemy out of its grid cell's
 * list, credits experience and destroys the object.
 */
using System.Collections.Generic;
using UnityEngine;



public class EnemyArcade : MonoBehaviour
{
    [System.NonSerialized] public int damage = 1;


    [System.NonSerialized] public MiniQuad miniQuad;
    [System.NonSerialized] public int life;
    /// <summary>
    /// Starts equal to life; PlayerArcade only targets enemies whose fictiveLife is above zero.
    /// </summary>
    [System.NonSerialized] public int fictiveLife;
    private int expGiven;

    [System.NonSerialized] public int initialLife;
    GameManagerArcade manager;

    public void Initialisation(int life)
    {
        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();
        this.life = life;
        fictiveLife = life;
        // The reward is fixed from the wave count at spawn time: wave 0 gives 2, wave 5 gives 12.
        expGiven = (manager.waveSpawned * 2) + 2;
    }

    public void TakeDamage(int damage)
    {
        life -= damage;
        if (GetComponent<UIBossLife>() != null)
        {
            GetComponent<UIBossLife>().setLifeUI();
        }

        // Only the hit that takes life to zero or below kills, not a later hit in the same frame.
        if (life <= 0 && life + damage > 0)
        {
            miniQuad.listEnemy.Remove(this);
            manager.GiveExp(expGiven);
            Destroy(gameObject);
        }
    }
}
