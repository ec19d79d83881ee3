/*
 * Moves a CharacterController relative to the camera's flattened axes. It turns the body smoothly
 * toward the direction of travel, applies gravity by hand, and sets the Walking animator flag from
 * the raw input.
 */
using System;
using UnityEngine;

public class IsometricPlayerController : MonoBehaviour
{
    [Header("References")]
    public Transform cameraTransform;

    [Header("Movement")]
    public float moveSpeed = 6f;
    public float rotationSmoothTime = 0.1f;

    [Header("Gravity")]
    public float gravity = -15f;

    public Vector3 input;

    public Animator playerAnimator;

    private float _verticalVelocity;
    private float _rotationVelocity;
    private CharacterController _controller;

    void Awake()
    {
        _controller = GetComponent<CharacterController>();

        // If no camera is assigned, Camera.main is used and must exist when Awake runs.
        if (!cameraTransform)
            cameraTransform = Camera.main.transform;
    }

    void Update()
    {
        Move();
        Animations();
    }

    void Move()
    {
        // --- INPUT ---
        float h = Input.GetAxis("Horizontal");
        float v = Input.GetAxis("Vertical");

        input = new Vector3(h, 0, v);

        // --- CAMERA RELATIVE DIRECTION ---
        Vector3 camForward = cameraTransform.forward;
        Vector3 camRight = cameraTransform.right;

        // Dropping the vertical part before normalizing keeps a tilted camera from slowing or
        // lifting the movement.
        camForward.y = 0;
        camRight.y = 0;

        camForward.Normalize();
        camRight.Normalize();

        Vector3 moveDir = camForward * input.z + camRight * input.x;
        // Clamping stops diagonal input from being faster: (1,1) has length √2 and is cut back to
        // 1.
        moveDir = Vector3.ClampMagnitude(moveDir, 1f);

        // --- ROTATE PLAYER TO MOVE DIRECTION ---
        if (moveDir.sqrMagnitude > 0.01f)
        {
            // Atan2(x, z) gives the yaw with 0° facing +Z; for example, a move along +X gives 90°.
            float targetAngle = Mathf.Atan2(moveDir.x, moveDir.z) * Mathf.Rad2Deg;

            float smoothAngle = Mathf.SmoothDampAngle(
                transform.eulerAngles.y,
                targetAngle,
                ref _rotationVelocity,
                rotationSmoothTime
            );

            transform.rotation = Quaternion.Euler(0, smoothAngle, 0);
        }

        // --- GRAVITY ---
        if (_controller.isGrounded && _verticalVelocity < 0)
            _verticalVelocity = -2f;

        _verticalVelocity += gravity * Time.deltaTime;

        // --- FINAL MOVEMENT ---
        Vector3 velocity = moveDir * moveSpeed + Vector3.up * _verticalVelocity;
        _controller.Move(velocity * Time.deltaTime);
    }

    void Animations() {
        if (input != Vector3.zero)
        {
            playerAnimator.SetBool("Walking", true);
        }
        else
        {
            playerAnimator.SetBool("Walking", false);
        }
    }
}
