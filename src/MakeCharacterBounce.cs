/*
 * A temporary component that bounces a CharacterController. The first frame captures the
 * horizontal velocity and pushes upward, later frames keep moving until the controller is
 * grounded, and then the component removes itself.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MakeCharacterBounce : MonoBehaviour
{
    public int bounce = 3;

    CharacterController controller;
    Vector3 moveDirection = Vector3.zero;
    bool startedBounce = false;
    float x;
    float z;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if(controller == null)
        {
            return;
        }

        if(!startedBounce)
        {
            Bounce();
            // The flag is set only after the first Bounce, so that call is the one that captures x
            // and z.
            startedBounce = true;
        }
        else if(controller.isGrounded)
        {
            Destroy(GetComponent<MakeCharacterBounce>());
        }
        else
        {
            Bounce();
        }
    }

    void Bounce()
    {
        if(!startedBounce)
        {
            x = controller.velocity.x;
            z = controller.velocity.z;
        }

        controller.SimpleMove(new Vector3(x, bounce, z));

        if(controller.isGrounded)
        {
            moveDirection = new Vector3(x, bounce, z);
        }

        // Gravity is added by hand because Move, unlike SimpleMove, applies none of its own.
        moveDirection.y += Physics.gravity.y * Time.deltaTime;
        controller.Move(moveDirection * Time.deltaTime);
    }
}
