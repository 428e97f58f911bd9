/*
 * Moves a player from the raw Horizontal and Vertical input axes, with a timed dash and a sliding
 * mode; playerIndex selects only the dash button.
 */
using UnityEngine;


public class PlayerMouvement1 : MonoBehaviour
{
    public int playerIndex;
    public int _lifeNumber;

    [HideInInspector]
    public bool isDashing;
    [HideInInspector]
    public bool isSliding;
    [HideInInspector]
    public Vector3 mouvementVector;
    private Vector3 dashVector;

    private float dashTimer;

    public float speed = 10.0f;
    public float dashSpeed = 50.0f;
    public float dashTime = 0.1f;
    public float dashCooldown = 2.0f;

    // Use this for initialization
    void Start()
    {
        
    }

    public void Init(int id)
    {
        playerIndex = id;
    }

    // Update is called once per frame
    void Update()
    {
        // Each frame runs one mode: slide, dash while dashTimer is below dashTime, or normal
        // movement.
        if (!isSliding)
        {
            dashTimer += Time.deltaTime;
            if (dashTimer < dashTime)
            {
                Dash();
            }
            else
            {
                Move();
            }
        }
        else
        {
            slid();
        }

        if (transform.position.y < -10.0f)
        {
           
        }
    }

    //MOUVEMENTS FUNCTIONS
    void Move()
    {
        isDashing = false;

        getMouvementInput();

        // Axis values smaller than 0.1 are zeroed, and normalizing gives diagonal moves the same
        // speed as straight ones.
        if (Mathf.Abs(mouvementVector.x) < 0.1f)
        {
            mouvementVector.x = 0.0f;
        }
        if (Mathf.Abs(mouvementVector.z) < 0.1f)
        {
            mouvementVector.z = 0.0f;
        }
        transform.Translate(mouvementVector.normalized * speed * Time.deltaTime);

        // Pressing A after more than dashCooldown seconds resets the timer, which starts a dash of
        // dashTime seconds along the current direction.
        if (InputController.PlayerControlerA(playerIndex) && dashTimer > dashCooldown)
        {
            dashTimer = 0.0f;
        }
    }

    void Dash()
    {
        isDashing = true;

        transform.Translate(mouvementVector.normalized *  dashSpeed * Time.deltaTime);
        
    }

    void slid()
    {
        // While sliding, input is read only when the stored direction is near zero, so a slide
        // keeps its direction.
        if(mouvementVector.magnitude < 0.1f)
        {
            getMouvementInput();
        }

        isDashing = false;
        dashTimer = dashCooldown + 1.0f;
        transform.Translate(mouvementVector.normalized * speed * Time.deltaTime);
    }

    private void getMouvementInput()
    {
        mouvementVector = Vector3.zero;
        mouvementVector.x = Input.GetAxisRaw("Horizontal");
        mouvementVector.z = Input.GetAxisRaw("Vertical");
    }
}
