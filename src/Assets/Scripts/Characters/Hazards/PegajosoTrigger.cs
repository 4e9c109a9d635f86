/*
 * Forwards each trigger entry to the parent's Pegajoso.hitSomething.
 */
using UnityEngine;

public class PegajosoTrigger : MonoBehaviour
{
    void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.GetComponent<Pegajoso>().hitSomething(other.gameObject);
    }
}
