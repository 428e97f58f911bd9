/*
 * A puddle whose sauce string picks its effect on whoever enters it, with the effect undone on
 * exit. Each frame it widens in x and z until its scale passes 5, and it destroys itself after
 * delayBeforeDestroy seconds. Colliders inside are tracked in dedans so that OnDestroy can run the
 * exit logic for them.
 */
using UnityEngine;
using System.Collections.Generic;

public class Huile : MonoBehaviour
{
    public string sauce;
    private float sojaTempsDeRalentissement = 2.0f;
    private float sojaFacteurRalentissement = 0.5f;
    private float saucePiquanteTempsDeBrulure = 2.0f;
    private float saucePiquanteFacteurDacceleration = 2.0f;
    private PlayerMouvement[] joueurScripts;
    public GameObject[] joueurObjects;
    private float initSpeed;
    private Vector3 huileVector;
    public float delayBeforeDestroy = 5f;
    private float timer;
    private List<Collider> dedans = new List<Collider>();

    void Start()
    {
        // The first player's speed is kept as the normal speed that exits restore; if no player
        // exists yet, initSpeed stays 0.
        joueurScripts = FindObjectsOfType<PlayerMouvement>();
        if (joueurScripts.Length > 0)
        {
            initSpeed = joueurScripts[0].speed;
        }
    }

    void Update()
    {
        Spread();

        timer += Time.deltaTime;

        if (timer >= delayBeforeDestroy)
        {
            Destroy(gameObject);
        }
    }

    void Spread()
    {
        // Grows 0.1 per frame, not per second: from a scale of 1, x passes 5 after 41 frames.
        if (transform.localScale.x <= 5f)
        {
            transform.localScale += new Vector3(0.1f, 0, 0.1f);
        }
    }

    void OnTriggerEnter(Collider collision)
    {
        dedans.Add(collision);
        PlayerMouvement movePlayerScript = null;
        // get the right script
        if (collision.tag == "Player")
        {
            movePlayerScript = collision.gameObject.GetComponent<PlayerMouvement>();
        }

        // Only huile, soja and piquante do anything; any other sauce string has no effect.
        switch (sauce)
        {
            case "huile":
                if (movePlayerScript != null)
                    movePlayerScript.isSliding = true;
                else if (collision.tag == "Ennemi")
                {
                }
                break;
            case "soja":
                // Divides the current speed, so a speed of 10 becomes about 4.55. Overlapping soja
                // puddles compound the slowdown, while any exit sets speed straight back to
                // initSpeed.
                if (movePlayerScript != null)
                    movePlayerScript.speed = movePlayerScript.speed / 2.2f;
                else if (collision.tag == "Ennemi")
                {
                    // Objects tagged Ennemi must carry an Ennemi component for these calls.
                    collision.gameObject.GetComponent<Ennemi>().provoquerDash(sojaFacteurRalentissement, sojaTempsDeRalentissement);
                }
                break;
            case "piquante":
                if (movePlayerScript != null)
                {
                }
                else if (collision.tag == "Ennemi")
                {
                    collision.gameObject.GetComponent<Ennemi>().sEnflammer(saucePiquanteFacteurDacceleration, saucePiquanteTempsDeBrulure);
                }
                Debug.Log("Je brule");
                break;
        }
    }

    void OnTriggerExit(Collider collision)
    {
        dedans.Remove(collision);
        PlayerMouvement movePlayerScript = null;
        // get the right script
        if (collision.tag == "Player")
        {
            movePlayerScript = collision.gameObject.GetComponent<PlayerMouvement>();
        }

        switch (sauce)
        {
            case "huile":
                if (movePlayerScript != null)
                {
                    // Exit restores the cached initSpeed, not the speed the player had on entry.
                    movePlayerScript.speed = initSpeed;
                    movePlayerScript.isSliding = false;
                }
                break;
            case "soja":
                if(movePlayerScript != null)
                    movePlayerScript.speed = initSpeed;
                break;
        }
    }

    /// <summary>
    /// A puddle that goes ends no overlap, so it lets go of whoever still stands in it.
    /// </summary>
    void OnDestroy()
    {
        // Iterates over a copy because OnTriggerExit removes from dedans, and changing a List
        // inside foreach throws. Destroyed colliders compare equal to null and are skipped.
        foreach (Collider collision in dedans.ToArray())
        {
            if (collision != null)
                OnTriggerExit(collision);
        }
    }
}
