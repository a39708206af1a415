using UnityEngine;

/// <summary>
/// Flies to its target and deals its damage on touching it. The damage is taken off the target's
/// fictiveLife at the cast, so the next shot goes to another enemy.
/// </summary>
public class FireBallArcade : MonoBehaviour
{
    public float speed = 10f;

    GameObject target;
    int damage;

    public void Initialisation(GameObject target, int damage)
    {
        this.target = target;
        this.damage = damage;
        target.GetComponent<EnemyArcade>().fictiveLife -= damage;
    }

    // Update is called once per frame
    void Update()
    {
        // A target killed by something else takes the fireball with it.
        if (target == null)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 direction = (target.transform.position - transform.position).normalized;
        transform.Translate(direction * speed * Time.deltaTime);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject == target)
        {
            target.GetComponent<EnemyArcade>().TakeDamage(damage);
            Destroy(gameObject);
        }
    }
}
