/*
 * Turns this object to face the parent PlayerMouvement's movement direction, ignoring movements of
 * 0.01 or less.
 */
using UnityEngine;

public class PlayerLookAt : MonoBehaviour
{
    void Update()
    {
        Vector3 mouv = transform.GetComponentInParent<PlayerMouvement>().mouvementVector;
        if (mouv.magnitude > 0.01f)
            transform.LookAt(transform.position + mouv);
    }
}
