/*
 * Drives the player: right-click movement, timed attacks aimed through the grid of MiniQuad cells,
 * a breath attack fired on a key press, contact damage with a shield, and the game-over screen.
 * Update first moves the player, then ticks one timer per enabled attack. Each attack asks
 * SearchTarget for the closest enemy with fictiveLife above zero, searching the player's own cell
 * first and then its neighbours. MiniQuad triggers write the cell coordinates x and y, and
 * GameManagerArcade holds the cell grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerArcade : MonoBehaviour
{
    public float vitesseDeplacement = 2.5f;
    /// <summary>
    /// World point the player walks toward, set from the mouse on right-click.
    /// </summary>
    private Vector3 positionCible;
    /// <summary>
    /// True while walking; cleared on arrival or on any collision.
    /// </summary>
    private bool deplacementEnCours = false;
    

    /// <summary>
    /// Player's grid cell, 0 to 8 on each axis, written by MiniQuad and used by SearchTarget to
    /// index the grid.
    /// </summary>
    [System.NonSerialized] public int x;
    [System.NonSerialized] public int y;


    public GameManagerArcade manager;

    /// <summary>
    /// While true, Update neither moves the player nor ticks any attack timer.
    /// </summary>
    [System.NonSerialized] public bool inUI = false;

    public GameObject shieldGo;

    public GameObject glacialAuraGo;

    #region Attack

    // fireball
    [System.NonSerialized] public bool fireBallEnabled = true;

    /// <summary>
    /// One damage value shared by every attack this class spawns.
    /// </summary>
    [System.NonSerialized] public int damage = 1;

    /// <summary>
    /// Upper bound on fireballs per volley; fewer are fired when targets run out.
    /// </summary>
    [System.NonSerialized] public int nbFireBall = 1;

    /// <summary>
    /// Ten means full health, since SetUpLifeUI fills the bar with life / 10.
    /// </summary>
    [System.NonSerialized] public int life = 10;

    public GameObject fireBall;
    // end  fireball


    // light strike

    [System.NonSerialized] public bool lightStrikeEnabled = false;

    public GameObject lightStrikeGo;

    // end light strike


    // balle ombre

    [System.NonSerialized] public bool balleOmbreEnabled = false;

    public GameObject balleOmbreGo;

    // end balle ombre

    // Souffle draconique
    [System.NonSerialized] public bool souffleDraconiqueEnabled = false;
    public GameObject souffleDraconiqueGo;

    #endregion end attack

    #region elapsedTime and intervals
    private float elapsedTimeFireBall;
    private float elapsedTimeLightStrike;
    private float elapsedTimeBalleOmbre;
    /// <summary>
    /// Public so UIInfo can draw the breath cooldown as 1 minus elapsed / interval.
    /// </summary>
    [System.NonSerialized] public float elapsedTimeSouffleDraconique;


    [System.NonSerialized] public float shootBasicIntervalFireBall;
    [System.NonSerialized] public float shootBasicIntervalLightStrike;
    [System.NonSerialized] public float shootBasicIntervalBalleOmbre;
    [System.NonSerialized] public float shootBasicIntervalSouffleDraconique;
    #endregion end elapsedTime and intervals


    #region Level atk

    //bouclier
    [System.NonSerialized] public int shield;

    //aura givrante
    [System.NonSerialized] public int glacialAura;


    //frappe celeste
    [System.NonSerialized] public int lightStrike;


    //balle ombre
    [System.NonSerialized] public int balleOmbreLv;


    #endregion



    public GameObject UIClose;

    public Image imgLife;




    public GameObject imdDragonSouffleCd;

    // Start is called before the first frame update
    void Start()
    {
        manager = GameObject.Find("GameManager").GetComponent<GameManagerArcade>();


        // Each timer starts equal to its interval, so every enabled attack is ready on the first
        // frame.
        elapsedTimeFireBall = 2;
        elapsedTimeLightStrike = 2;
        elapsedTimeBalleOmbre = 15;
        elapsedTimeSouffleDraconique = 30;

        shootBasicIntervalFireBall = 2;
        shootBasicIntervalLightStrike = 2;
        shootBasicIntervalBalleOmbre = 15;
        shootBasicIntervalSouffleDraconique = 30;

        imgLife.color = Color.green;
        imgLife.fillAmount = 1;
    }

    // Update is called once per frame
    void Update()
    {
        if (!inUI)
        {
            Move();

            if (fireBallEnabled)
            {
                elapsedTimeFireBall += Time.deltaTime;
                // A volley resets the timer only if at least one fireball is fired. With no target
                // the timer stays past the interval, and the check repeats next frame.
                if (elapsedTimeFireBall >= shootBasicIntervalFireBall)
                {
                    for (int i = 0; i < nbFireBall; i++)
                    {
                        // SearchTarget runs again for each fireball, so it can return the same
                        // enemy again unless that enemy's fictiveLife has dropped to zero or below
                        // in between.
                        EnemyArcade target = SearchTarget();
                        if (target)
                        {
                            if(target.gameObject != null && target.fictiveLife > 0)
                            {
                                Instantiate(fireBall, transform.position, Quaternion.identity).GetComponent<FireBallArcade>().Initialisation(target.gameObject, damage);
                                elapsedTimeFireBall = 0;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }

                }
            }
            if (lightStrikeEnabled)
            {
                elapsedTimeLightStrike += Time.deltaTime;
                if (elapsedTimeLightStrike >= shootBasicIntervalLightStrike)
                {
                    // The number of strikes is the lightStrike level, so with the level at 0
                    // nothing is struck even when the attack is enabled.
                    for (int i = 0; i < lightStrike; i++)
                    {
                        EnemyArcade target = SearchTarget();
                        if (target)
                        {
                            if (target.gameObject != null && target.fictiveLife > 0)
                            {
                                // Spawned on the target itself rather than at the player.
                                Instantiate(lightStrikeGo, target.transform.position, Quaternion.identity).GetComponent<LightStrikeArcade>().Initialisation(target.gameObject, damage);
                                elapsedTimeLightStrike = 0;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }

                    }

                }
            }

            if (balleOmbreEnabled)
            {
                elapsedTimeBalleOmbre += Time.deltaTime;
                if (elapsedTimeBalleOmbre >= shootBasicIntervalBalleOmbre)
                {
                    EnemyArcade target = SearchTarget();
                    if (target)
                    {
                        if (target.gameObject != null && target.fictiveLife > 0)
                        {
                            Instantiate(balleOmbreGo, transform.position, Quaternion.identity).GetComponent<BalleOmbreArcade>().Initialisation(target.gameObject, damage, balleOmbreLv);
                            elapsedTimeBalleOmbre = 0;
                        }
                        else
                        {
                            // Without a valid target the timer is set one second short of the
                            // interval, so the shadow ball retries after a second instead of every
                            // frame.
                            elapsedTimeBalleOmbre = shootBasicIntervalBalleOmbre - 1;
                        }
                    }
                    else
                    {
                        elapsedTimeBalleOmbre = shootBasicIntervalBalleOmbre - 1;
                    }


                }
            }

            if (souffleDraconiqueEnabled)
            {
                elapsedTimeSouffleDraconique += Time.deltaTime;
                // Once the cooldown is over, the breath waits for the A key; the timer keeps
                // counting until a breath is actually fired.
                if (elapsedTimeSouffleDraconique >= shootBasicIntervalSouffleDraconique)
                {
                    if (Input.GetKeyDown(KeyCode.A))
                    {
                        EnemyArcade target = SearchTarget();
                        if (target)
                        {
                            if (target.gameObject != null && target.fictiveLife > 0)
                            {
                                Vector3 directionToTarget = (target.gameObject.transform.position - transform.position).normalized;
                                // The breath appears 4 units from the player toward the target and
                                // is also given the player's position.
                                Vector3 spawnPosition = transform.position + (directionToTarget * 4);
                                Instantiate(souffleDraconiqueGo, spawnPosition, Quaternion.identity).GetComponent<SouffleDraconiqueArcade>().Initialisation(target.gameObject, damage, transform.position);
                                elapsedTimeSouffleDraconique = 0;
                            }
                        }
                    }
                }

            }
        }
    }


    void Move()
    {

        if (Input.GetMouseButtonDown(1))
        {
            // The screen point is converted to world space, and z is copied from the player so
            // direction and distance stay in the 2D plane.
            positionCible = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            positionCible.z = transform.position.z;
            deplacementEnCours = true;
        }

        if (deplacementEnCours)
        {
            Vector3 direction = (positionCible - transform.position).normalized;
            float deplacement = vitesseDeplacement * Time.deltaTime;

            // Snapping when the remaining distance fits within one frame's step keeps the player
            // from overshooting and jittering around the target.
            if (Vector3.Distance(transform.position, positionCible) <= deplacement)
            {
                transform.position = positionCible;
                deplacementEnCours = false;
            }
            else
            {
                transform.position += direction * deplacement;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        // Any collision stops walking, so the player does not keep pushing into what it hit.
        deplacementEnCours = false;

        if (collision.gameObject.GetComponent<EnemyArcade>() != null)
        {
            // An active shield absorbs the hit and is spent; otherwise the enemy's damage is
            // subtracted from life.
            if (shieldGo.GetComponent<ShieldArcade>().activated)
            {
                shieldGo.GetComponent<ShieldArcade>().DesactivateShield();
            }
            else
            {
                
                    life -= collision.gameObject.GetComponent<EnemyArcade>().damage;

                SetUpLifeUI();

                if (life <= 0)
                {
                    // At zero life the final score is shown and time is frozen; Retry or GoToCamp
                    // set it back to normal speed.
                    manager.textScore.text = "Score\n" + manager.score.ToString();
                    UIClose.SetActive(true);
                    Time.timeScale = 0;
                }

            }
            // The colliding enemy dies whether or not the shield took the hit. int.MaxValue passes
            // TakeDamage's killing-hit check, so the kill also grants its experience.
            collision.gameObject.GetComponent<EnemyArcade>().TakeDamage(int.MaxValue);
        }
    }

    public void SetUpLifeUI()
    {
        // The bar turns red at 3 or less; for example, life 3 gives a red bar filled to 0.3.
        imgLife.color = life > 3 ? Color.green : Color.red;
        imgLife.fillAmount = life / 10f;
    }

    EnemyArcade SearchTarget()
    {
        List<EnemyArcade> enemiesNearBy = new List<EnemyArcade>();

        // The player's own cell is searched first. If it holds any enemy the neighbours are
        // skipped, so when none there has positive fictiveLife the result is null.
        if (manager.miniQuad[x, y].GetComponent<MiniQuad>().listEnemy.Count > 0)
        {
            EnemyArcade closestEnemy = GetClosestEnemy(manager.miniQuad[x, y].GetComponent<MiniQuad>().listEnemy);
            if (closestEnemy)
            {
                return closestEnemy;
            }
        }
        else if (x != 0 && y != 0 && x != 8 && y != 8)
        {
            // Interior cell: the enemies of all eight neighbours are merged into one list before
            // the closest is chosen.
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
            if (enemiesNearBy.Count > 0)
            {
                return GetClosestEnemy(enemiesNearBy);
            }
        }
        else if ((x == 0 && y == 0) || (x == 0 && y == 8))
        {
            // Left-column corners have three neighbours each; for (0,8) they are (1,8), (1,7) and
            // (0,7).
            if (y == 0)
            {
                enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);
                if (enemiesNearBy.Count > 0)
                {
                    return GetClosestEnemy(enemiesNearBy);
                }
            }
            else if (y == 8)
            {
                enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
                if (enemiesNearBy.Count > 0)
                {
                    return GetClosestEnemy(enemiesNearBy);
                }
            }

        }
        else if ((x == 8 && y == 0) || (x == 8 && y == 8))
        {
            // Right-column corners use the same three-neighbour pattern, mirrored toward column 7.
            if (y == 0)
            {
                enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
                if (enemiesNearBy.Count > 0)
                {
                    return GetClosestEnemy(enemiesNearBy);
                }
            }
            else if (y == 8)
            {
                enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
                enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
                if (enemiesNearBy.Count > 0)
                {
                    return GetClosestEnemy(enemiesNearBy);
                }
            }
        }
        else if (y == 0 && x != 0 && x != 8)
        {
            // Border cells away from the corners have five neighbours, all on the side away from
            // the border.
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            if (enemiesNearBy.Count > 0)
            {
                return GetClosestEnemy(enemiesNearBy);
            }
        }
        else if (y == 8 && x != 0 && x != 8)
        {
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            if (enemiesNearBy.Count > 0)
            {
                return GetClosestEnemy(enemiesNearBy);
            }
        }
        else if (x == 0 && y != 0 && y != 8)
        {
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x + 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
            if (enemiesNearBy.Count > 0)
            {
                return GetClosestEnemy(enemiesNearBy);
            }
        }
        else if (x == 8 && y != 0 && y != 8)
        {
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y - 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x - 1, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y + 1].GetComponent<MiniQuad>().listEnemy);
            enemiesNearBy.AddRange(manager.miniQuad[x, y - 1].GetComponent<MiniQuad>().listEnemy);
            if (enemiesNearBy.Count > 0)
            {
                return GetClosestEnemy(enemiesNearBy);
            }
        }

        // Reached when no searched cell holds an enemy with positive fictiveLife.
        return null;
    }

    /// <summary>
    /// Returns the nearest enemy with positive fictiveLife, or null.
    /// </summary>
    EnemyArcade GetClosestEnemy(List<EnemyArcade> enemyList)
    {
        if (enemyList.Count > 0)
        {
            EnemyArcade closestEnemy = null;
            float minDistance = Mathf.Infinity;

            foreach (EnemyArcade enemy in enemyList)
            {
                if (enemy.fictiveLife > 0)
                {
                    float distance = Vector3.Distance(transform.position, enemy.transform.position);
                    // Strict comparison keeps the earlier of two equally distant enemies, so list
                    // order breaks ties.
                    if (distance < minDistance)
                    {
                        closestEnemy = enemy;
                        minDistance = distance;
                    }
                }
            }

            return closestEnemy;
        }

        return null;
    }

    public void Retry()
    {
        // Time is set back to normal before loading because the game-over and level-up paths leave
        // Time.timeScale at 0.
        Time.timeScale = 1;
        SceneManager.LoadScene("ArcadeScene");
    }

    public void GoToCamp()
    {
        // Same time reset as Retry, before loading the camp scene.
        Time.timeScale = 1;
        SceneManager.LoadScene("CampScene");
    }
}
