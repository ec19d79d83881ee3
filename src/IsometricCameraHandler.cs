/*
 * Moves the camera rig smoothly toward camTarget each frame. With a gamepad connected, it leads
 * ahead of the target while the move input is non-zero. Otherwise it shifts toward the mouse's
 * point on the ground plane.
 */
using UnityEngine;
using StarterAssets;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.HID;

public class IsometricCameraHandler : MonoBehaviour
{
    public Transform camTarget;
    public float camSpeed = 5f;
    public float forwardOffset = 1.5f;
    public Camera cam;
    public ThirdPersonController controller;
    private float currentOffset;
    public bool isBeingShaked;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // While EncounterHandler shakes the camera, following is paused; the handler clears this
        // flag when the shake finishes.
        if (!isBeingShaked)
        {
            if (Gamepad.all.Count > 0)
            {
                // Player moving
                if (controller._input.move != Vector2.zero)
                {
                    Vector3 targetPos = camTarget.position + camTarget.forward * forwardOffset;
                    // The Lerp factor camSpeed × deltaTime covers about 8% of the remaining gap
                    // per frame at speed 5 and 60 fps.
                    transform.position = Vector3.Lerp(transform.position, targetPos, camSpeed * Time.deltaTime);
                }
                else
                {
                    transform.position = Vector3.Lerp(transform.position, camTarget.position, camSpeed * Time.deltaTime);
                }
            }
            else
            {

                Ray ray = cam.ScreenPointToRay(Input.mousePosition);
                // A horizontal plane through the target is used. If the ray misses it, the offset
                // stays zero.
                Plane plane = new Plane(Vector3.up, camTarget.position);
                Vector3 mouseWorldPos = camTarget.position;

                if (plane.Raycast(ray, out float distance))
                {
                    mouseWorldPos = ray.GetPoint(distance);
                }

                Vector3 offset = mouseWorldPos - camTarget.position;
                offset.y = 0;

                float maxMouseOffset = 6f;
                offset = Vector3.ClampMagnitude(offset, maxMouseOffset);

                // The offset is clamped to 6 units and then scaled by 0.35, so the view never
                // leads by more than 2.1 units.
                float offsetMultiplier = 0.35f;

                Vector3 targetPos = camTarget.position + offset * offsetMultiplier;

                transform.position = Vector3.Lerp(transform.position, targetPos, camSpeed * Time.deltaTime);
            }
        }
    }
}
