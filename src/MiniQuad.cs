/*
 * Acts as one cell of the arcade grid. Its trigger keeps the list of enemies inside it, sets how
 * each entering enemy moves, and reports the cell's coordinates to GameManagerArcade and
 * PlayerArcade when the player enters.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiniQuad : MonoBehaviour
{
    [System.NonSerialized] public List<EnemyArcade> listEnemy = new List<EnemyArcade>();

    [System.NonSerialized] public GameManagerArcade gameManager;

    [System.NonSerialized] public int x;
    [System.NonSerialized] public int y;

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.GetComponent<EnemyArcade>() != null)
        {
            if (collision.GetComponent<EnemyArcade>().miniQuad != null)
            {
                // Taking the enemy out of its previous cell's list keeps it in exactly one list,
                // even when it re-enters this same cell.
                collision.GetComponent<EnemyArcade>().miniQuad.listEnemy.Remove(collision.GetComponent<EnemyArcade>());
            }

            listEnemy.Add(collision.gameObject.GetComponent<EnemyArcade>());



            // An enemy entering a cell within two cells of the player on both axes chases the
            // player live; for a player at (4,4) that means columns and rows 2 to 6. Farther cells
            // give it a fixed heading instead.
            if (gameManager.x - 3 < x && x < gameManager.x + 3 && gameManager.y - 3 < y && y < gameManager.y + 3 )
            {
                collision.gameObject.GetComponent<EnemyBasicMoveArcade>().accurateFollow = true;
                collision.gameObject.GetComponent<EnemyArcade>().miniQuad = this;
            }
            else
            {
                Vector3 dir = new Vector3(x, y, -1);

                collision.gameObject.GetComponent<EnemyBasicMoveArcade>().SetDirection(dir);
                collision.gameObject.GetComponent<EnemyArcade>().miniQuad = this;
            }


        }
        else if (collision.gameObject.GetComponent<PlayerArcade>() != null)
        {
            gameManager.SetPosPlayer(x, y);

            PlayerArcade player = collision.gameObject.GetComponent<PlayerArcade>();

            player.x = x;
            player.y = y;
        }
    }
}
