/*
 * Stomp starts a bounce camera shake with the configured parameters, originating at this object's
 * position.
 */
using UnityEngine;

public class ShakeTrigger : MonoBehaviour
{

    public CameraShake.BounceShake.Params shakeParams;

    public void Stomp()
    {
        CameraShake.CameraShaker.Shake(new CameraShake.BounceShake(shakeParams, transform.position));
    }
}
