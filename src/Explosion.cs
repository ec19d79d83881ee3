/*
 * Pushes every nearby 2D rigidbody outward in one impulse and spawns a particle effect parented to
 * this object.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{

    public float force;
    public GameObject particles;
    public void Explode()
    {
        var cols = Physics2D.OverlapCircleAll(transform.position, 5);
        Instantiate(particles, transform);
        foreach (var col in cols)
        {
            if (col.GetComponent<Rigidbody2D>() != null)
            {
                Vector2 dir = (col.transform.position - transform.position);
                float mag = dir.magnitude;
                dir.Normalize();
                // The impulse is scaled by 1/distance clamped to 1, so a body within 1 unit gets
                // full force and one 4 units away gets a quarter.
                col.GetComponent<Rigidbody2D>().AddForce(dir * force * Mathf.Clamp01(1 / mag), ForceMode2D.Impulse);
            }
        }
    }
}
