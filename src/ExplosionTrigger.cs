/*
 * A left mouse click detonates the first Explosion found in the scene and starts a short 2D camera
 * shake.
 */
using UnityEngine;

public class ExplosionTrigger : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Mouse0))
        {
            FindObjectOfType<Explosion>().Explode();
            CameraShake.CameraShaker.Presets.ShortShake2D(0.08f, 0.1f, 25, 5);
        }
    }
}
