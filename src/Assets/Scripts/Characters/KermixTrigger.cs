/*
 * Resizes its own BoxCollider2D on Start to a 0.3 by 0.3 box shifted slightly down. It then
 * forwards every trigger enter, and each stay frame, to the parent Kermix's hitSomething.
 */
using UnityEngine;

public class KermixTrigger : MonoBehaviour
{
    private BoxCollider2D coll;

    private void Start()
    {
        coll = GetComponent<BoxCollider2D>();
        coll.center = new Vector2(0.0f, -0.02f);
        coll.size = new Vector2(0.3f, 0.3f);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.GetComponent<Kermix>().hitSomething(other.gameObject);
    }

    private void OnTriggerStay2D(Collider2D other)
    {     
        transform.parent.GetComponent<Kermix>().hitSomething(other.gameObject);
    }
}
