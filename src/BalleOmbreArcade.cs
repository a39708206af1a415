using UnityEngine;

/// <summary>
/// Flies straight toward where its target was at the cast, through enemies, and deals damage × lv
/// to every enemy it touches until its lifetime is over.
/// </summary>
public class BalleOmbreArcade : MonoBehaviour
{
    public float speed = 6f;
    public float lifeTime = 4f;

    protected Vector3 direction;
    protected int damage;
    float elapsedTime;

    public void Initialisation(GameObject target, int damage, int lv)
    {
        direction = (target.transform.position - transform.position).normalized;
        this.damage = damage * lv;
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(direction * speed * Time.deltaTime);

        elapsedTime += Time.deltaTime;
        if (elapsedTime >= lifeTime)
        {
            Destroy(gameObject);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<EnemyArcade>() != null)
        {
            collision.GetComponent<EnemyArcade>().TakeDamage(damage);
        }
    }
}
