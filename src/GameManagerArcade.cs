/*
 * Runs the arcade loop: builds a 9 by 9 grid of cells, spawns timed waves of enemies about three
 * cells from the player's cell, and tracks experience, level and score. MiniQuad reports the
 * player's cell through SetPosPlayer, and enemies call GiveExp when they die. Each wave raises
 * waveSpawned, which scales enemy life, enemy count, spawn interval and the score per kill. A
 * level-up freezes time and asks the upgrade UI for a choice.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameManagerArcade : MonoBehaviour
{
    public GameObject[,] miniQuad;

    public List<GameObject> miniQuadList;

    /// <summary>
    /// Player's current cell, written by MiniQuad through SetPosPlayer; both start at 0.
    /// </summary>
    [System.NonSerialized] public int x;
    [System.NonSerialized] public int y;


    float spawnXMin;
    float spawnXMax;
    float spawnYMin;
    float spawnYMax;

    float posX;
    float posY;

    public GameObject enemyBasic;
    public GameObject enemyBoss;

    int enemyToSpawn;
    float elapsedTime;
    float spawnInterval;

    [System.NonSerialized] public int waveSpawned;

    private Vector3 spawnPos;

    public PlayerArcade player;

    private int exp;
    private int expToLevelUp;
    private int level;

    private int scaleLifeBoss = 25;

    public UIUpgrade uiUpgrade;
    public TextMeshProUGUI textLevel;
    public TextMeshProUGUI textExp;
    public Image imageToFill; 
    public float fillSpeed = 1f; 

    public TextMeshProUGUI textScore;
    [System.NonSerialized] public int score;

    private float targetFillAmount = 1f;

    // Start is called before the first frame update
    void Start()
    {
        miniQuad = new GameObject[9, 9];
        for (int i = 0; i < miniQuadList.Count; i++) 
        {
            MiniQuad mq = miniQuadList[i].GetComponent<MiniQuad>();
            mq.x = i % 9;
            mq.y = i / 9;

            // Index i fills the grid row by row: i = 10 goes to column 1, row 1, so the list must
            // hold its cells in that order, 81 at most.
            miniQuad[i % 9, i / 9] = miniQuadList[i];
        }

        enemyToSpawn = 5;
        spawnInterval = 15;
        waveSpawned = 0;

        // Starting the timer full makes the first wave spawn on the first Update.
        elapsedTime = spawnInterval;

        exp = 0;
        level = 0;
        expToLevelUp = 20;

        SetUIExpLevel();
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;

        if (elapsedTime >= spawnInterval)
        {
            elapsedTime = 0;
            SpawnEnemy(enemyToSpawn);
        }
    }

    public void SetPosPlayer(int x, int y)
    {
        this.x = x;
        this.y = y;
    }

    private void SpawnEnemy(int nbEnemyToSpawn)
    {
        // The spawn band sits three cells from the player and folds to the other side near an
        // edge: x = 4 gives 1 to 7, while x = 1 gives 4 to 4.
        spawnXMin = x - 3 >= 0 ? x - 3 : x + 3;
        spawnXMax = x + 3 < 9 ? x + 3 : x - 3;
        spawnYMin = y - 3 >= 0 ? y - 3 : y + 3;
        spawnYMax = y + 3 < 9 ? y + 3 : y - 3;

        int side = Random.Range(0, 3);

        
        switch (side)
        {
            case 0:
                posY = spawnYMin;
                break;
            case 1:
                posX = spawnXMax;
                break;
            case 2:
                posY = spawnYMax;
                break;
            case 3:
                posX = spawnXMax;
                break;
        }


        for (int i = 0; i < nbEnemyToSpawn; i++)
        {

            switch (side)
            {
                case 0:
                    posX = Random.Range(spawnXMin, spawnXMax);
                    break;
                case 1:
                    posY = Random.Range(spawnYMin, spawnYMax);
                    break;
                case 2:
                    posX = Random.Range(spawnXMin, spawnXMax);
                    break;
                case 3:
                    posY = Random.Range(spawnYMin, spawnYMax);
                    break;
            }


            // The cell coordinates are truncated to ints, and the enemy lands within 2 units of
            // that cell's position on each axis.
            float randomX = Random.Range(miniQuad[(int)posX, (int)posY].transform.position.x - 2, miniQuad[(int)posX, (int)posY].transform.position.x + 2);
            float randomY = Random.Range(miniQuad[(int)posX, (int)posY].transform.position.y - 2, miniQuad[(int)posX, (int)posY].transform.position.y + 2);

            spawnPos = new Vector3(randomX, randomY, -1);

            EnemyArcade enemy = Instantiate(enemyBasic, spawnPos, Quaternion.identity).GetComponent<EnemyArcade>();

            int multiplierLife = 1 + waveSpawned;

            // Life grows by one per wave and is multiplied from wave 20 on: wave 19 gives 20, wave
            // 20 gives 21, wave 40 gives 41 × 2 = 82.
            if (waveSpawned / 20 > 0)
            {
                multiplierLife *= (waveSpawned / 20);
            }

            enemy.Initialisation(multiplierLife);
        }

        // A boss joins every tenth wave after wave 0, at the last enemy's spawn point, with 25
        // life per wave.
        if (waveSpawned % 10 == 0 && waveSpawned != 0)
        {
            EnemyArcade boss = Instantiate(enemyBoss, spawnPos, Quaternion.identity).GetComponent<EnemyArcade>();
            boss.Initialisation(scaleLifeBoss * waveSpawned);
            boss.initialLife = scaleLifeBoss * waveSpawned;
        }


        // Incremented after spawning, so SetWave sees the new count.
        waveSpawned++;

        SetWave();
    }

    private void SetWave()
    {
        if (waveSpawned % 6 == 0)
        {
            enemyToSpawn = enemyToSpawn + 1;
        }

        // Integer halving shrinks the interval quickly: after waves 1 to 5 it goes 15, 14, 13, 11,
        // 9, and the 9 is raised to 10 or set from the level table. After that each call drops it
        // below 10 again, so the level alone decides it.
        spawnInterval = spawnInterval - (waveSpawned / 2);

        if (spawnInterval < 10)
        {
            spawnInterval = 10;

            if (level > 80)
            {
                spawnInterval = 3;
            }
            else if (level > 60)
            {
                spawnInterval = 4;
            }
            else if (level > 40)
            {
                spawnInterval = 6;
            }
            else if (level > 20)
            {
                spawnInterval = 8;
            }
        }
    }

    public void GiveExp(int expGiven)
    {
        exp += expGiven;

        score += (expGiven * waveSpawned);

        textExp.text = exp.ToString();

        if (exp >= expToLevelUp)
        {
            level = level + 1;
            // At most one level is gained per call; the surplus carries over and the threshold
            // grows by 10 times the new level (20, 30, 50, 80). For example, exp 18 plus 4 gives
            // level 1 with 2 of 30.
            exp = exp % expToLevelUp;

            expToLevelUp = expToLevelUp + (10 * level);

            Time.timeScale = 0;
            uiUpgrade.SelectUpgradeLv();
        }

        SetUIExpLevel();
    }

    private void SetUIExpLevel()
    {
        textExp.text = exp.ToString() + " / " + expToLevelUp.ToString();
        textLevel.text = "Lv." + level.ToString();
        targetFillAmount = (float)exp / expToLevelUp;
        imageToFill.fillAmount = targetFillAmount;
    }

}
