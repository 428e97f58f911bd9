/*
 * Moves a player from controller input chosen by player index, with a timed dash, a sliding mode
 * and a life counter. Update picks one mode per frame: sliding, dashing while dashTimer is under
 * dashTime, or normal movement, which can also start a dash. Falling below y = -10 destroys the
 * player and may flag game over. Init must run before LoseLife so that the life objects exist.
 */
using UnityEngine;
using System.Collections.Generic;


public class PlayerMouvement : MonoBehaviour
{
    public int playerIndex;
    public int nbLifesLeft;
    private List<GameObject> _lifes;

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

    public void Init(int id, List<GameObject> lifes)
    {
        playerIndex = id;
        nbLifesLeft = lifes.Count;
        _lifes = lifes;
    }

    // Update is called once per frame
    void Update()
    {
        if (!isSliding)
        {
            dashTimer += Time.deltaTime;
            // With the defaults a dash lasts 0.1 s and can restart once 2 s have passed since it
            // began; dashTimer starts at 0, so the first 0.1 s run Dash with a zero vector that
            // moves nothing.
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
            // The count is taken before this object is destroyed, so a count of 1 means this is
            // the last object tagged Player.
            if (GameObject.FindGameObjectsWithTag("Player").Length == 1)
            {
                GameController.gameOver = true;
            }
            
            Destroy(transform.gameObject);
        }
    }

    public void LoseLife()
    {
        
        if (nbLifesLeft > 0)
        {
            nbLifesLeft -= 1;
            // The count doubles as an index: with 3 lives the first loss hides _lifes[2], and at 0
            // lives nothing changes.
            _lifes[nbLifesLeft].SetActive(false);
        }
        else
        {
        }
    }

    //MOUVEMENTS FUNCTIONS
    void Move()
    {
        isDashing = false;

        getMouvementInput();

        if (Mathf.Abs(mouvementVector.x) < 0.1f)
        {
            mouvementVector.x = 0.0f;
        }
        if (Mathf.Abs(mouvementVector.z) < 0.1f)
        {
            mouvementVector.z = 0.0f;
        }
        transform.Translate(mouvementVector.normalized * speed * Time.deltaTime);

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
        if(mouvementVector.magnitude < 0.1f)
        {
            getMouvementInput();
        }

        isDashing = false;
        // Puts the timer past the cooldown, which ends any dash and allows a new one as soon as
        // sliding ends.
        dashTimer = dashCooldown + 1.0f;
        transform.Translate(mouvementVector.normalized * speed * Time.deltaTime);
    }

    private void getMouvementInput()
    {
        mouvementVector = Vector3.zero;
        mouvementVector.x = InputController.PlayerControlerLeftRight(playerIndex);
        mouvementVector.z = InputController.PlayerControlerUpDown(playerIndex);
    }
}
