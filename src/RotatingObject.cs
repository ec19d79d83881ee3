/*
 * Spins the object each frame at rotateSpeed degrees per second. The first time a Player-tagged
 * collider enters its trigger, it starts its dialogue on the handler.
 */
using UnityEngine;

public class RotatingObject : MonoBehaviour
{

    public Vector3 rotateSpeed = new Vector3(0, 100, 0);
    public MainMenuHandler handler;
    public SO_Dialogue targetDiaogue;
    public bool triggered;

    // Update is called once per frame
    void Update()
    {
        transform.Rotate(rotateSpeed * Time.deltaTime);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player" && !triggered)
        {
            triggered = true;
            handler.StartDialogue(targetDiaogue);
        }
    }
}
