/*
 * Moves a first-person CharacterController. Each frame, unless the inventory is open,
 * CalculateMovement builds a velocity from the input axes relative to the horizontal facing of
 * Global.fpsCam, using walk or run speed and jumps. ApplyMovement then adds gravity and moves the
 * controller. The vertical part of moveDirection carries over between frames, and Backslash
 * toggles running.
 */
using System;
using UnityEngine;

public class Movement : MonoBehaviour
{

    /// <summary>
    /// Velocity in units per second; its y value holds the vertical speed that gravity builds up
    /// across frames.
    /// </summary>
    [NonSerialized] public Vector3 moveDirection = Vector3.zero;

    private float speed = 5f;
    private float runSpeed = 10f;
    private float jumpSpeed = 9f;
    private float gravity = 20f;
    private bool run;
    /// <summary>
    /// Taken from the same GameObject in Start, so that object needs a CharacterController.
    /// </summary>
    CharacterController controller;

    // Use this for initialization
    void Start()
    {
        controller = GetComponent<CharacterController>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Backslash))
        {
            if (run == true)
            {
                run = false;
            }
            else
            {
                run = true;

            }
        }

        // While the inventory is open neither step runs, so gravity also stops and the character
        // stays where it is.
        if (!Global.pocketUI2.inventoryVisible)
        {
            CalculateMovement();
            ApplyMovement();
        }
    }

    public void ApplyMovement()
    {
        // Gravity builds up while airborne; on the ground CalculateMovement sets y back to 0 each
        // frame unless a jump starts.
        moveDirection.y -= gravity * Time.deltaTime;

        controller.Move(moveDirection * Time.deltaTime);

    }

    void CalculateMovement()
    {

        float movementDirectionY = moveDirection.y;
        float horizontal = Input.GetAxis("Horizontal");
        float vertical = Input.GetAxis("Vertical");
        bool jumping = Input.GetButtonDown("Jump");

        if (controller.isGrounded)
        {

            Vector3 temp = Global.fpsCam.transform.TransformDirection(Vector3.forward);
            // The camera forward is flattened and normalized; right is forward turned 90° about Y,
            // e.g. forward (0,0,1) gives right (1,0,0).
            Vector3 forward = new Vector3(temp.x, 0, temp.z);
            forward = forward.normalized;
            Vector3 right = new Vector3(forward.z, 0.0F, -forward.x);

            // Both axes at 1 give a length of about 1.41, so at walk speed 5 diagonal movement
            // reaches about 7.07.
            moveDirection = (horizontal * right) + (vertical * forward);

            if (run)
                moveDirection *= runSpeed;
            else
                moveDirection *= speed;

            moveDirection = new Vector3(moveDirection.x, 0, moveDirection.z);
            if (jumping)
            {
                moveDirection = new Vector3(moveDirection.x, jumpSpeed, moveDirection.z);
                return;
            }


        }
        else
        {

            Vector3 temp = Global.fpsCam.transform.TransformDirection(Vector3.forward);
            Vector3 forward = new Vector3(temp.x, 0, temp.z);
            forward = forward.normalized;
            Vector3 right = new Vector3(forward.z, 0.0F, -forward.x);

            moveDirection = (horizontal * right) + (vertical * forward);

            if (run)
                moveDirection *= runSpeed;
            else
                moveDirection *= speed;


            //Pump the character in the air forward
            moveDirection = new Vector3(moveDirection.x, movementDirectionY, moveDirection.z);
        }
    }
}
