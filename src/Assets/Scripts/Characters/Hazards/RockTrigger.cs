/*
 * Resizes the rock's trigger collider at start, then forwards the first contact and every frame of
 * continued contact to the parent Rock's hitSomething.
 */
using UnityEngine;

public class RockTrigger : MonoBehaviour
{
    BoxCollider2D coll;
    void Start()
    {
        coll = GetComponent<BoxCollider2D>();
        coll.center = new Vector2(0f, 0f);
        coll.size = new Vector2(0.30f, 0.26f);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.GetComponent<Rock>().hitSomething(other.gameObject);
    }

    void OnTriggerStay2D(Collider2D other)
    {
        transform.parent.GetComponent<Rock>().hitSomething(other.gameObject);
    }
}
