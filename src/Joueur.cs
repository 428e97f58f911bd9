/*
 * Moves its object with the keyboard's Horizontal and Vertical axes and dashes on Fire1. One timer
 * both times and gates the dash: Fire1 resets it once it has passed dashCooldown, and for the next
 * dashTime seconds the object moves at dashSpeed.
 */
using UnityEngine;

public class Joueur : MonoBehaviour
{
    public Vector3 mouvementVector;
    public float speed = 10;
    public float dashSpeed = 50;
    public float dashTime = 0.1f;
    private float dashTimer;
    private Vector3 dashVector;
    public float dashCooldown = 2f;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        dashTimer += Time.deltaTime;

        if (dashTimer < dashTime)
        {
            Dash();
        }
        else
        {
            Move();
            if (Input.GetButtonDown("Fire1") && dashTimer > dashCooldown)
            {
                dashTimer = 0;
            }
        }
    }

    void Move()
    {
        mouvementVector = Vector3.zero;

        mouvementVector.x = Input.GetAxis("Horizontal");
        mouvementVector.z = Input.GetAxis("Vertical");

        transform.Translate(mouvementVector.normalized * speed * Time.deltaTime);
    }

    void Dash()
    {
        // Reuses the direction from the last Move frame, so a dash with no input held does not
        // move.
        transform.Translate(mouvementVector.normalized * dashSpeed * Time.deltaTime);
    }
}
