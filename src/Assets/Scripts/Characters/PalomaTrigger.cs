/*
 * Forwards each trigger entry to the parent Paloma's hitSomething.
 */
using UnityEngine;

public class PalomaTrigger : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.GetComponent<Paloma>().hitSomething(other.gameObject);
    }
}
