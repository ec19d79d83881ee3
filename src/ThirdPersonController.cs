using UnityEngine;

namespace StarterAssets
{
    /// <summary>
    /// The player's mover: walks the ground plane by its input at MoveSpeed; the Orig speeds keep
    /// the values the "Play" page restores.
    /// </summary>
    public class ThirdPersonController : MonoBehaviour
    {
        [Header("Player")]
        public float MoveSpeed = 2.0f;
        public float SprintSpeed = 5.335f;
        public float MoveSpeedOrig;
        public float SprintSpeedOrig;

        [Header("Health")]
        public float health = 100f;
        public float maxHealth = 100f;

        [Header("References")]
        public Transform castPoint;
        public GameObject maskypoo;
        public StarterAssetsInputs _input;

        void Awake()
        {
            _input = GetComponent<StarterAssetsInputs>();
            MoveSpeedOrig = MoveSpeed;
            SprintSpeedOrig = SprintSpeed;
        }

        // Update is called once per frame
        void Update()
        {
            // Input x walks along world x and input y along world z, so zeroed speeds freeze the player.
            transform.position += new Vector3(_input.move.x, 0, _input.move.y) * MoveSpeed * Time.deltaTime;
        }
    }

    /// <summary>
    /// The move input, read from the Horizontal and Vertical axes each frame.
    /// </summary>
    public class StarterAssetsInputs : MonoBehaviour
    {
        public Vector2 move;

        void Update()
        {
            move = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
        }
    }
}
