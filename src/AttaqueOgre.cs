/*
 * Runs the ogre's attacks in one of two modes, chosen by GameController.Instance.OgreIsPlayer. In
 * the AI mode, Update counts down betweenAttacksTimer and then launches a random fork attack and a
 * random seasoning attack. In the keyboard mode, the player steers the fork and triggers attacks.
 * Both modes start attacks only while the fork reports WaitForAttac. Sauce, salt, pepper and fire
 * reset betweenAttacksTimer directly, and fork attacks receive ResetbetweenAttacksTimer as a
 * callback. Salt and fire change the speed of each enemy tagged Ennemi, and the cooldowns at the
 * end of Update undo those changes in either mode.
 */
using UnityEngine;
using System;

public class AttaqueOgre : MonoBehaviour {

    /// <summary>
    /// Salt multiplies enemy speed by this factor and fire adds this amount to it, both acting on
    /// Ennemi.vitesse.
    /// </summary>
    public float coefSpeedSalt = 2f;
    public float coefSpeedFire = 10f;
    private float saltCooldown;
    private bool isSalt = false;
    /// <summary>
    /// Cooldowns are in seconds of accumulated Time.deltaTime, and a flag clears on the first frame
    /// its timer exceeds the maximum.
    /// </summary>
    public float coefCooldownMaxSalt = 1.5f;
    private float fireCooldown;
    private bool isFire = false;
    public float coefCooldownMaxFire = 1.5f;
    public float coefCooldownMaxPepper = 0.5f;
    private float pepperCooldown;
    private bool isPepper = false;
    /// <summary>
    /// These hold the enemies changed by the last salt and fire attacks, so each reset touches the
    /// same objects even if new enemies have spawned since.
    /// </summary>
    private GameObject[] ennemisSales;
    private GameObject[] ennemisChauffes;



    /// <summary>
    /// Random.Range with ints excludes the upper bound, so attaque picks indexes 0 to 2 of
    /// listeAttaques: None, RandomAttack or AttackPlayer.
    /// </summary>
    private int indexMaxAttack = 3;

    private int indexMinSpecialAttack = 4;
    private int indexMaxSpecialAttack = 9;
    


    public float _delta = 10;
   
    /// <summary>
    /// This is the upward impulse that taperTable applies to every Rigidbody it finds.
    /// </summary>
    public float force;
	
    // Fourchette
    public GameObject fourchetteObject;
    private Transform fourchetteTransform;

    // projection des sauces
    public GameObject HuileObject;
    public GameObject SojaObject;
    public GameObject PiquanteObject;
    private GameObject InstantiateSauce;

    //duree necessaire entre 2 attaques
    [SerializeField]
    private float DurationBetweenAttacks =2 ;
    /// <summary>
    /// It starts at 5 rather than DurationBetweenAttacks, so the first AI attack waits 5 seconds
    /// and later waits use DurationBetweenAttacks.
    /// </summary>
    private float betweenAttacksTimer = 5;
    
    // Attack cool down coef
    private float tapperTableCooldown;
    private bool didTapeTable = false;



    private Fourchette fourchetteScript;

    private float frameIndependantDelta;
    private bool once = false;
    /// <summary>
    /// The values are in declaration order, so an array index equals the enum's integer value: None
    /// is 0 and Table is 10.
    /// </summary>
    private Array listeAttaques = Enum.GetValues(typeof(Attacks));    


    // Enum des attaques possible
    enum Attacks
    {
        None = 0,
        RandomAttack,
        AttackPlayer,
        MultipleAttack,
        Oil,
        SpicySauce,
        Salt,
        Pepper,
        Fire,
        SoySauce,
        Table
    }

    enum sauceType
    {
        soja,
        piquante,
        huile
    }

    private void ResetbetweenAttacksTimer()
    {
        betweenAttacksTimer = DurationBetweenAttacks;
    }

    private void Awake()
    {
        // The Fourchette component is cached once, and every later path dereferences
        // fourchetteScript, so fourchetteObject has to be set before Awake runs.
        fourchetteScript = fourchetteObject.GetComponentInChildren<Fourchette>();
        fourchetteTransform = fourchetteObject.GetComponentInChildren<Transform>();
    }


    void Update()
    {

        if (!GameController.Instance.OgreIsPlayer)
        {
            if (fourchetteScript.ForkState == Fourchette.Etat.WaitForAttac)
            {

                if (!fourchetteScript.NeedSeasonning)
                {

                    // The timer counts down only while the fork waits. Once it is at or below
                    // zero, each such frame launches attacks until one of them resets it.
                    if (betweenAttacksTimer > 0)
                    {
                        betweenAttacksTimer -= Time.deltaTime;
                    }
                    else
                    {
                        // Half the time, Project is also called on the projection manager with
                        // argument 4.
                        if(UnityEngine.Random.value > 0.5f)
                        {
                            GameController.Instance.projectionManager.Project(4);
                        }

                        attaque();

                        // attaqueSpeciale also clears NeedSeasonning, so the next countdown takes
                        // the other branch.
                        attaqueSpeciale();
                    }
                }
                else
                {
                    // When the fork needs seasoning, only a seasoning attack follows the
                    // countdown, with no fork attack.
                    if (betweenAttacksTimer > 0)
                    {
                        betweenAttacksTimer -= Time.deltaTime;
                    }
                    else
                    {
                        attaqueSpeciale();
                    }
                }
            }
        }
        else
        {
            
            // Not too rely on the fps
            frameIndependantDelta = _delta * Time.deltaTime;

            // pour bouger la fourchette
            Vector3 dir = new Vector3(InputController.OgreKeyboardLeftRight(), 0, InputController.OgreKeyboardUpDown());


            fourchetteScript.MoveFork2(dir);


            // In keyboard mode, the attack key calls MultipleAttac with no callback, so
            // betweenAttacksTimer plays no part. The special-attack key picks a random seasoning
            // attack the same way the AI does.
            if (fourchetteScript.ForkState == Fourchette.Etat.WaitForAttac)
            {
                // Attaque normal
                if (InputController.OgreKeyboardForkAttack()) // touche pour attaquer Z

                {
                    // Different possibilite pour faire l'attaque


                   fourchetteScript.MultipleAttac(null);
                   

                }

                if (InputController.OgreKeyboardSpecialAttack1())

                {

                    attaqueSpeciale();

                }


            }

        }

        // The effect cooldowns run after both modes, so they expire the same way whether the AI or
        // a player controls the ogre.
        if (isSalt)
        {
            saltCooldown += Time.deltaTime;
            if(saltCooldown > coefCooldownMaxSalt)
            {
                resetSpeedSalt();
                saltCooldown = 0;
                isSalt = false;
            }
        }

        if (isFire)
        {
            fireCooldown += Time.deltaTime;
            if (fireCooldown > coefCooldownMaxFire)
            {
                resetSpeedFire();
                fireCooldown = 0;
                isFire = false;
            }
        }

        if (isPepper)
        {
            // FadePoivre is called every frame while pepper is active, for coefCooldownMaxPepper
            // seconds (0.5 by default).
            GameController.Instance.FadePoivre();
            pepperCooldown += Time.deltaTime;
            if (pepperCooldown > coefCooldownMaxPepper)
            {
                pepperCooldown = 0;
                isPepper = false;
            }
        }

        // Table hits are locked out for 3 seconds, whoever runs the ogre.
        if (didTapeTable)
        {
            tapperTableCooldown += Time.deltaTime;
            if(tapperTableCooldown > 3)
            {
                tapperTableCooldown = 0;
                didTapeTable = false;
            }
        }
    }

    private void attaqueSpeciale()
    {
        // With 11 enum values, Range(4, 11) returns 4 to 10, which maps to Oil through Table, so
        // the default branch is not reached by this draw.
        Attacks attaque = (Attacks)listeAttaques.GetValue(UnityEngine.Random.Range(indexMinSpecialAttack, listeAttaques.Length));

        Debug.Log("attaque choisie " + attaque);

        switch (attaque)
        {
            case Attacks.Oil:
                envoyerSauce(sauceType.huile);
                break;
            case Attacks.SpicySauce:
                envoyerSauce(sauceType.piquante);
                break;
            case Attacks.Salt:
                Sel();           
                break;
            case Attacks.Pepper:
                Pepper();              
                break;
            case Attacks.Fire:
                Chauffer();              
                break;
            case Attacks.SoySauce:
                envoyerSauce(sauceType.soja);
                break;
            case Attacks.Table:
                taperTable();
                break;
            default:
                Debug.Log("should not be called from here" + attaque);
                break;
        }
        // This is cleared on every call, including when the chosen effect was refused because its
        // cooldown was still running.
        fourchetteScript.NeedSeasonning = false;
    }

    private void attaque()
    {
        // Range(0, 3) yields 0, 1 or 2. A 0 gives None, which hits the empty default and starts
        // nothing, so the AI draws again next frame while the timer stays at or below zero.
        Attacks attaque = (Attacks)listeAttaques.GetValue(UnityEngine.Random.Range(0, indexMaxAttack));

        switch (attaque)
        {
            case Attacks.RandomAttack:
                // Each fork attack receives ResetbetweenAttacksTimer as its callback, so the
                // countdown restarts when Fourchette invokes it.
                fourchetteScript.RandomAttacWithAI(ResetbetweenAttacksTimer);
                break;

            case Attacks.AttackPlayer:
                fourchetteScript.FollowPlayerAttacAI(ResetbetweenAttacksTimer);
                break;

            case Attacks.MultipleAttack:
                fourchetteScript.MultipleAttac(ResetbetweenAttacksTimer);
                break;
            case Attacks.Oil:
                Debug.Log("should not be called from here");
                break;
            case Attacks.SpicySauce:
                Debug.Log("should not be called from here");
                break;
            case Attacks.Salt:
                Debug.Log("should not be called from here");
                break;
            case Attacks.Pepper:
                Debug.Log("should not be called from here");
                break;
            case Attacks.Fire:
                Debug.Log("should not be called from here");
                break;
            case Attacks.SoySauce:
                Debug.Log("should not be called from here");
                break;
            case Attacks.Table:
                Debug.Log("should not be called from here");
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// It pushes every Rigidbody upward once and then blocks further table hits until Update clears
    /// didTapeTable. It does not reset betweenAttacksTimer.
    /// </summary>
    private void taperTable()
    {
       
        if(didTapeTable)
        {
            Debug.Log("alreadu hit table and coolDown not finished!");
        }
        else
        {
            Debug.Log("Taper table");

            // FindObjectsOfType returns only active objects, so inactive Rigidbodies are not
            // pushed.
            GameObject[] objs = FindObjectsOfType<GameObject>();
            foreach(GameObject obj in objs)
            {
                if (obj.GetComponent<Rigidbody>())
                {
                    obj.GetComponent<Rigidbody>().AddForce(new Vector3(0, force,0 ),ForceMode.Impulse);                 
                }
            }

            didTapeTable = true;
        }
       

    }

    /// <summary>
    /// It picks the prefab for the sauce type and spawns it with the prefab's own rotation at a
    /// random point near the origin.
    /// </summary>
    private void envoyerSauce(sauceType sauce)
    {
        switch (sauce)
        {
            case sauceType.huile:
                InstantiateSauce = HuileObject;
                break;
            case sauceType.soja:
                InstantiateSauce = SojaObject;
                break;
            case sauceType.piquante:
                InstantiateSauce = PiquanteObject;
                break;
            default:
                break;
        }

        // x and z each come from aleatoire, in the range -1 to 1, at a fixed height of 0.2.
        Instantiate(InstantiateSauce, new Vector3(aleatoire(), 0.2f, aleatoire()), InstantiateSauce.transform.rotation);

        ResetbetweenAttacksTimer();
    }

    /// <summary>
    /// It returns a value from 0 to 1 with a random sign, so 0.7 and -0.7 are equally likely.
    /// </summary>
    private float aleatoire()
    {
        if (UnityEngine.Random.value <= 0.5f)
        {
            return UnityEngine.Random.value;
        }
        return UnityEngine.Random.value * -1;
    }

    private void Pepper()
    {
        // A second pepper while one is active is refused and leaves the timer unreset.
        if (!isPepper)
        {
            isPepper = true;
            ResetbetweenAttacksTimer();
        }
        else
        {
            Debug.Log("I'm already use pepper");
        }
    }

    private void Chauffer()
    {
       
        if (isFire)
        {
            Debug.Log("Nuuuuh ! It's too hot !");
        }
        else
        {
           
            // Only enemies present at this moment get the flat bonus, and enemies spawned during
            // the fire keep their speed.
            ennemisChauffes = GameObject.FindGameObjectsWithTag("Ennemi");
            foreach (GameObject ennemi in ennemisChauffes)
            {
                // Fire adds a flat amount and resetSpeedFire subtracts it from the same enemies.
                ennemi.GetComponentInChildren<Ennemi>().vitesse += coefSpeedFire;
            }
            isFire = true;
            ResetbetweenAttacksTimer();
        }
    }

    /// <summary>
    /// It subtracts the same flat bonus. Entries destroyed in the meantime compare equal to null
    /// and are skipped.
    /// </summary>
    private void resetSpeedFire()
    {
        foreach (GameObject ennemi in ennemisChauffes)
        {
            if (ennemi != null)
                ennemi.GetComponentInChildren<Ennemi>().vitesse -= coefSpeedFire;
        }
    }

    /// <summary>
    /// This follows the same pattern as Chauffer but multiplies: it is refused while isSalt is set,
    /// and otherwise it scales every current enemy and starts the cooldown.
    /// </summary>
    private void Sel()
    {
        if (isSalt)
        {
            Debug.Log("It's too salt !");
        }
        else
        {
            ennemisSales = GameObject.FindGameObjectsWithTag("Ennemi");
            foreach (GameObject ennemi in ennemisSales)
            {
                // Salt multiplies and resetSpeedSalt divides the same enemies by the same factor,
                // e.g. speed 1 becomes 2 and then 1 again.
                ennemi.GetComponentInChildren<Ennemi>().vitesse *= coefSpeedSalt;
            }
            isSalt = true;
            ResetbetweenAttacksTimer();
        }

    }

    /// <summary>
    /// It divides the saved enemies by coefSpeedSalt, so their original speed comes back only if
    /// coefSpeedSalt is unchanged since Sel ran.
    /// </summary>
    private void resetSpeedSalt()
    {
        foreach (GameObject ennemi in ennemisSales)
        {
            if (ennemi != null)
                ennemi.GetComponentInChildren<Ennemi>().vitesse /= coefSpeedSalt;
        }
    }

}
