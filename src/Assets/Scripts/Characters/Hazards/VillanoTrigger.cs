/*
 * Shrinks the villager's trigger collider at start and forwards only first contacts to the parent
 * Villano's hitSomething.
 */
using UnityEngine;

public class VillanoTrigger : MonoBehaviour
{
    BoxCollider2D coll;
    void Start()
    {
        coll = GetComponent<BoxCollider2D>();
        coll.size = new Vector2(0.25f, 0.15f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.GetComponent<Villano>().hitSomething(other.gameObject);
    }
}
