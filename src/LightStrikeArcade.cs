using UnityEngine;

/// <summary>
/// Made at its target's position, strikes it after a short delay if it is still there. The damage
/// is taken off fictiveLife at the cast, as a fireball does.
/// </summary>
public class LightStrikeArcade : MonoBehaviour
{
    public float delay = 0.5f;

    GameObject target;
    int damage;
    float elapsedTime;

    public void Initialisation(GameObject target, int damage)
    {
        this.target = target;
        this.damage = damage;
        target.GetComponent<EnemyArcade>().fictiveLife -= damage;
    }

    // Update is called once per frame
    void Update()
    {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= delay)
        {
            if (target != null)
            {
                target.GetComponent<EnemyArcade>().TakeDamage(damage);
            }
            Destroy(gameObject);
        }
    }
}
