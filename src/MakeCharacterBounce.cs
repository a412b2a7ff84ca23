using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class MakeCharacterBounce : MonoBehaviour
{
    public int bounce = 3;

    CharacterController c;
    Vector3 moveDirection = Vector3.zero;
    bool startedBounce = false;
    float x;
    float z;

    void Awake()
    {
        c = GetComponent<CharacterController>();
    }

    /// <summary>
    /// The first frame captures horizontal speed and bounces. Later frames keep bouncing until
    /// grounded, then the component removes itself.
    /// </summary>
    void Update()
    {
        if(c == null)
        {
            return;
        }

        if(!startedBounce)
        {
            Bounce();
            startedBounce = true;
        }
        else if(c.isGrounded)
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
            // Horizontal velocity is read only on the first bounce and reused after that.
            x = c.velocity.x;
            z = c.velocity.z;
        }

        // SimpleMove ignores the y of its argument and applies gravity itself.
        c.SimpleMove(new Vector3(x, bounce, z));

        if(c.isGrounded)
        {
            moveDirection = new Vector3(x, bounce, z);
        }

        moveDirection.y += Physics.gravity.y * Time.deltaTime;
        c.Move(moveDirection * Time.deltaTime);
    }
}
