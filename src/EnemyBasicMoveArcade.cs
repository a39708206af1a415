/*
 * Moves an enemy each frame, either straight at the player's live position or along a fixed
 * heading, with the mode set by MiniQuad when the enemy enters a grid cell.
 */
using UnityEngine;

public class EnemyBasicMoveArcade : MonoBehaviour
{
    [System.NonSerialized] public float speed = 2F;

    [System.NonSerialized] public bool accurateFollow = false;

    GameObject player;
    GameManagerArcade manager;

    Vector3 directionFixe = new Vector3(0,0,0);

    void Start()
    {
        player = GameObject.Find("Player");
        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();

        // Integer division raises speed in steps every five waves: waveSpawned 12 gives 12/5 = 2,
        // so 1.5 + 0.4 = 1.9, and the 9.5 cap is first reached at waveSpawned 200.
        speed = 1.5f + ((manager.waveSpawned / 5) * 0.2f);
        if(speed > 9.5f)
        {
            speed = 9.5f;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (accurateFollow)
        {
            Vector3 direction = (player.transform.position - transform.position).normalized; 
            transform.Translate(direction * speed * Time.deltaTime);
        }
        else
        {
            transform.Translate(directionFixe * speed * Time.deltaTime);
        }
    }

    public void SetDirection(Vector3 posTarget)
    {
        directionFixe = (player.transform.position - transform.position).normalized;
        accurateFollow = false;
    }
}
