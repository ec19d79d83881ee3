/*
 * Each LateUpdate this copies only the main camera's yaw, so the element faces the camera's
 * heading while staying upright.
 */
using UnityEngine;

public class BillboardUIElement : MonoBehaviour
{
    void LateUpdate()
    {
        if(Camera.main)
        {
            Vector3 rotation = Camera.main.transform.eulerAngles;
            rotation.x = 0;
            rotation.z = 0;
            transform.eulerAngles = rotation;
        }
    }
}
