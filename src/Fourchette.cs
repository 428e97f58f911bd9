/*
 * Drives the ogre's fork as a per-frame state machine. The public entry points (Attac,
 * RandomAttacWithAI, FollowPlayerAttacAI, MultipleAttac) pick an AttackType and a starting Etat,
 * and Update then calls the matching routine every frame until the attack returns to WaitForAttac.
 * Each routine runs the same strike cycle: start a delayed coroutine, lower RightHAnd until it
 * drops below HitHeight, hide the target marker, raise the hand past forkDefaultHeight, then
 * destroy whatever was speared. OnCollisionEnter cuts a fall short by forcing LiftFork, and it
 * spears food or enemies so they ride up with the fork. In AI mode a stored callback runs once the
 * attack type has fallen back to None.
 */
using UnityEngine;
using System;
using System.Collections;

public class Fourchette : MonoBehaviour
{
    /// <summary>
    /// The transform that every routine actually moves; Start caches its position as the base for
    /// MoveFork.
    /// </summary>
    [SerializeField]
    private Transform RightHAnd;

    /// <summary>
    /// Marker shown while an AI attack is being aimed and hidden again on LiftFork.
    /// </summary>
    [SerializeField]
    private GameObject target;
    private Vector3 targetedPlayerPosition;
    private Vector3 marquerPosition;
    /// <summary>
    /// Cached target position for MoveFork. Only x and z are overwritten there, so its y decides
    /// the height the fork snaps to; MultipleControlledAttac refreshes it from the hand every
    /// frame.
    /// </summary>
    private Vector3 FourchettePosition;
    /// <summary>
    /// Victim chosen by PlayerTokill for the follow attack. Once that player is destroyed it
    /// compares equal to null, and FollowPLayer stops moving the fork.
    /// </summary>
    private GameObject currentJoueurTargeted;
    /// <summary>
    /// Food or enemy parented to the fork by OnCollisionEnter; it is destroyed when the fork
    /// reaches the top of its lift.
    /// </summary>
    private GameObject bouffePiquee;

    /// <summary>
    /// Set by the AI entry points, invoked at most once by Update's default branch, then cleared.
    /// </summary>
    private Action _callBack;

    /// <summary>
    /// World-space heights: a fall stops once the hand is below HitHeight and a lift stops once it
    /// is above forkDefaultHeight. With the default speeds, a fall from 8 to 4.5 takes 3.5 / 10 =
    /// 0.35 s and the lift back takes 3.5 / 5 = 0.7 s.
    /// </summary>
    private float forkDefaultHeight = 8;
    private float HitHeight = 4.5f;

    /// <summary>
    /// Lift speed used only by the multiple attack, in place of forkLiftSPeed.
    /// </summary>
    public float multipleAttackSpeed = 10f;
    private float multipleattackRange = 1f;
    /// <summary>
    /// Strikes made in the current multiple attack. MultipleAttac resets it and each Attac state
    /// increments it, so with maxMultipleAttack at 5 the fork strikes five times.
    /// </summary>
    private int nbMultipleAttack;
    private int maxMultipleAttack = 5;

    public float forkMoveSpeed = 10f;
    public float forkFallSpeed = 10f;
    public float forkLiftSPeed = 5f;

    private float TimeBeforeLiftingFork = 0.1f;
    /// <summary>
    /// Delay handed to FourchetteAttaque: the full second for AI and multiple attacks, half of it
    /// for ControlledAttac.
    /// </summary>
    private float TimeBeforeFallDown = 1f;
    private float ForkDownTimer = 5f;

    /// <summary>
    /// Length in seconds of the Follow phase. followPlayerTimer is reset to this before every
    /// follow, so the 5 it starts at is never counted down.
    /// </summary>
    private float followPlayerDuration = 3f;
    private float followPlayerTimer = 5f;

    /// <summary>
    /// Raised whenever food or an enemy is speared; nothing in this class clears it.
    /// </summary>
    private bool _needSeasonning;

    public bool NeedSeasonning
    {
        get { return _needSeasonning; }
        set { _needSeasonning = value; }
    }

    public enum AttackType
    {
        None,
        RandomAttack,
        FollowPlayerAttack,
        MultipleAttack,
        ControlledAttack
    };
    /// <summary>
    /// Order of the strike cycle: PlaceMarquer, Follow (follow attack only), Attac, ForkFalling,
    /// LiftFork, LiftingFork, then back to WaitForAttac.
    /// </summary>
    public enum Etat
    {
        WaitForAttac,
        PlaceMarquer,
        Follow,
        Attac,
        ForkFalling,
        LiftFork,
        LiftingFork,
    };
    private Etat etatEnum;
    private AttackType attackTypeChosen;

    public Etat ForkState { get { return etatEnum; } }

    private void ResetFallDownTimer()
    {
        ForkDownTimer = TimeBeforeFallDown;
    }
    private void ResetFollowPlayerTimer()
    {
        followPlayerTimer = followPlayerDuration;
    }

    // Use this for initialization
    void Start()
    {
        // Base position for MoveFork, so its height is the hand's height at start.
        FourchettePosition = RightHAnd.position;
        etatEnum = Etat.WaitForAttac;
    }

    // Update is called once per frame
    void Update()
    {
        // AI mode: the attack type alone picks the routine, even while idle. A finished attack
        // therefore reaches the default branch on the next frame, and its callback fires there.
        if (!GameController.Instance.OgreIsPlayer)
        {
            switch (attackTypeChosen)
            {
                case AttackType.RandomAttack:
                    RandomAttac();
                    break;
                case AttackType.FollowPlayerAttack:
                    AttacAndFollowPlayer();
                    break;
                case AttackType.MultipleAttack:
                    MultipleControlledAttac();
                    break;
                default:
                    if (_callBack != null) { _callBack(); _callBack = null; }
                    etatEnum = Etat.WaitForAttac;
                    break;
            }
        }
        else
        {
            // Player mode: nothing runs while idle, and only the controlled and multiple attacks
            // have routines; any other type drops straight back to WaitForAttac.
            if (etatEnum != Etat.WaitForAttac)
            {
                switch (attackTypeChosen)
                {
                    case AttackType.ControlledAttack:
                        ControlledAttac();
                        break;
                    case AttackType.MultipleAttack:
                        MultipleControlledAttac();
                        break;
                    default:
                        if (_callBack != null) { _callBack(); _callBack = null; }
                        etatEnum = Etat.WaitForAttac;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Snaps the fork over the targeted player's x and z on each frame of the Follow phase.
    /// </summary>
    private void FollowPLayer()
    {
        if (currentJoueurTargeted != null)
            MoveFork(currentJoueurTargeted.transform.position.x, currentJoueurTargeted.transform.position.z);
    }

    /// <summary>
    /// Player-triggered single strike; it is only logged and ignored unless the fork is idle.
    /// </summary>
    public void Attac()
    {
        if (etatEnum == Etat.WaitForAttac)
        {
            etatEnum = Etat.Attac;
            attackTypeChosen = AttackType.ControlledAttack;
        }
        else
        {
            Debug.Log("ogre already attacking" + etatEnum);
        }
    }

    /// <summary>
    /// The callback is stored even when the fork is busy, replacing the running attack's callback.
    /// The new attack itself starts only from WaitForAttac.
    /// </summary>
    public void RandomAttacWithAI(Action callback)
    {
        _callBack = callback;
        if (etatEnum == Etat.WaitForAttac)
        {
            etatEnum = Etat.PlaceMarquer;
            attackTypeChosen = AttackType.RandomAttack;
        }
    }

    /// <summary>
    /// Picks the first player when there is one worm. Otherwise it picks the first or second player
    /// with even odds: a Random.value of 0.5 or more gives index 0. With more than one worm it
    /// reads Players[1], so at least two players must have been spawned.
    /// </summary>
    GameObject PlayerTokill()
    {
        if (GameController.Instance._nbWorms == 1)
            return GameController.Players[0].gameObject;
        else
        {
            var rand = UnityEngine.Random.value;
            if (rand >= 0.5f)
            {
                return GameController.Players[0].gameObject;
            }
            else
            {
                return GameController.Players[1].gameObject;
            }
        }
    }

    /// <summary>
    /// The victim is picked before the state is checked, so currentJoueurTargeted changes even when
    /// the call is otherwise ignored.
    /// </summary>
    public void FollowPlayerAttacAI(Action callback)
    {
        currentJoueurTargeted = PlayerTokill();
        _callBack = callback;
        if (etatEnum == Etat.WaitForAttac)
        {
            etatEnum = Etat.PlaceMarquer;
            attackTypeChosen = AttackType.FollowPlayerAttack;
        }
        else
        {
            Debug.Log("ogre already attacking");
        }
    }
    /// <summary>
    /// Player single strike: starts the coroutine with half the fall delay, then lowers and lifts
    /// the hand and returns to WaitForAttac. It leaves the attack type unchanged, which is harmless
    /// because Update skips player mode while idle.
    /// </summary>
    private void ControlledAttac()
    {
        switch (etatEnum)
        {
            case Etat.Attac:
                StartCoroutine(FourchetteAttaque(TimeBeforeFallDown * 0.5f));
                etatEnum = Etat.ForkFalling;
                break;
            case Etat.ForkFalling:
                if (RightHAnd.position.y >= HitHeight)
                {
                    RightHAnd.Translate(-Vector3.up * Time.deltaTime * forkFallSpeed);
                }
                else
                {
                    etatEnum = Etat.LiftFork;
                }
                break;
            case Etat.LiftFork:
                target.SetActive(false);
                StopAllCoroutines();
                etatEnum = Etat.LiftingFork;
                break;
            case Etat.LiftingFork:
                if (RightHAnd.position.y <= forkDefaultHeight)
                {
                    RightHAnd.Translate(Vector3.up * Time.deltaTime * forkLiftSPeed);
                }
                else
                {
                    // The speared object is parented to the fork, so it is removed only once the
                    // fork is back up.
                    Destroy(bouffePiquee);
                    etatEnum = Etat.WaitForAttac;
                }
                break;
        }
    }

    /// <summary>
    /// Starts a run of strikes. In AI mode the fork first jumps to a random spot with x and z each
    /// in [-1, 1]. In player mode the cached position is synced to wherever the player has steered
    /// the hand.
    /// </summary>
    public void MultipleAttac(Action callback)
    {
        Debug.Log("multipleAttack");
        _callBack = callback;
        if (etatEnum == Etat.WaitForAttac)
        {
            nbMultipleAttack = 0;
            etatEnum = Etat.Attac;
            attackTypeChosen = AttackType.MultipleAttack;
            if (!GameController.Instance.OgreIsPlayer)
            {
                Debug.Log("move aleatoire when it shouldn't");
                MoveFork(aleatoire(), aleatoire());
            }
            else
            {
                FourchettePosition = RightHAnd.position;
            }
        }
        else
        {
            Debug.Log("ogre already attacking" + etatEnum);
        }
    }

    /// <summary>
    /// Refreshing FourchettePosition from the hand every frame makes the AI jitter below relative
    /// to the last strike and keeps the fork at its current height.
    /// </summary>
    private void MultipleControlledAttac()
    {
        FourchettePosition = RightHAnd.position;
        switch (etatEnum)
        {
            case Etat.Attac:
                nbMultipleAttack++;
                StartCoroutine(FourchetteAttaque(TimeBeforeFallDown));
                etatEnum = Etat.ForkFalling;
                break;
            case Etat.ForkFalling:
                if (RightHAnd.position.y >= HitHeight)
                {
                    RightHAnd.Translate(-Vector3.up * Time.deltaTime * forkFallSpeed);
                }
                else
                {
                    etatEnum = Etat.LiftFork;
                }
                break;
            case Etat.LiftFork:
                target.SetActive(false);
                StopAllCoroutines();
                etatEnum = Etat.LiftingFork;
                break;
            case Etat.LiftingFork:
                if (RightHAnd.position.y <= forkDefaultHeight)
                {
                    RightHAnd.Translate(Vector3.up * Time.deltaTime * multipleAttackSpeed);
                }
                else
                {
                    Destroy(bouffePiquee);
                    // Example: after the fifth strike nbMultipleAttack is 5, the test 5 < 5 fails
                    // and the run ends; after each of the first four the cycle loops back to
                    // Attac.
                    if (nbMultipleAttack < maxMultipleAttack)
                    {
                        if (!GameController.Instance.OgreIsPlayer)
                        {
                            // Each axis shifts by up to multipleattackRange. For example, a strike
                            // at x = 3 is followed by one anywhere between x = 2 and x = 4.
                            var x = FourchettePosition.x + UnityEngine.Random.Range(-multipleattackRange, multipleattackRange);
                            var z = FourchettePosition.z + UnityEngine.Random.Range(-multipleattackRange, multipleattackRange);
                            MoveFork(x, z);
                        }
                        etatEnum = Etat.Attac;
                    }
                    else
                    {
                        etatEnum = Etat.WaitForAttac;
                        attackTypeChosen = AttackType.None;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// AI follow attack: show the marker and snap over the victim, track it for
    /// followPlayerDuration seconds, then run the usual strike cycle.
    /// </summary>
    private void AttacAndFollowPlayer()
    {
        switch (etatEnum)
        {
            case Etat.PlaceMarquer:
                target.SetActive(true);
                if (currentJoueurTargeted != null)
                    MoveFork(currentJoueurTargeted.transform.position.x, currentJoueurTargeted.transform.position.z);

                else
                    etatEnum = Etat.Attac;
                ResetFollowPlayerTimer();
                etatEnum = Etat.Follow;
                break;
            case Etat.Follow:
                // Counts down with frame time, so with 3 s the fork tracks the victim for about
                // 180 frames at 60 fps.
                if (followPlayerTimer > 0)
                {
                    followPlayerTimer -= Time.deltaTime;
                    FollowPLayer();
                }
                else
                {
                    etatEnum = Etat.Attac;
                }
                break;
            case Etat.Attac:
                StartCoroutine(FourchetteAttaque(TimeBeforeFallDown));
                etatEnum = Etat.ForkFalling;
                break;
            case Etat.ForkFalling:
                if (RightHAnd.position.y >= HitHeight)
                {
                    RightHAnd.Translate(-Vector3.up * Time.deltaTime * forkFallSpeed);
                }
                else
                {
                    etatEnum = Etat.LiftFork;
                }
                break;
            case Etat.LiftFork:
                target.SetActive(false);
                StopAllCoroutines();
                etatEnum = Etat.LiftingFork;
                break;
            case Etat.LiftingFork:
                if (RightHAnd.position.y <= forkDefaultHeight)
                {
                    RightHAnd.Translate(Vector3.up * Time.deltaTime * forkLiftSPeed);
                }
                else
                {
                    Destroy(bouffePiquee);
                    etatEnum = Etat.WaitForAttac;
                    attackTypeChosen = AttackType.None;
                }
                break;
        }
    }


    /// <summary>
    /// Only x and z come from the arguments. y is taken from FourchettePosition, so the fork jumps
    /// to the cached height rather than keeping its current one.
    /// </summary>
    public void MoveFork(float x, float z)
    {
        FourchettePosition.x = x;
        FourchettePosition.z = z;
        RightHAnd.position = FourchettePosition;
    }

    /// <summary>
    /// Player steering. Transform.Translate without a Space argument moves along the hand's local
    /// axes, scaled by forkMoveSpeed and frame time, so a full axis input moves 10 units per
    /// second.
    /// </summary>
    public void MoveFork2(Vector3 vect)
    {
        RightHAnd.Translate(vect * forkMoveSpeed * Time.deltaTime);
    }

    /// <summary>
    /// AI random strike: places the fork at x and z each within [-10, 10] (aleatoire times 10),
    /// then runs the strike cycle.
    /// </summary>
    private void RandomAttac()
    {
        switch (etatEnum)
        {
            case Etat.PlaceMarquer:
                target.SetActive(true);
                MoveFork(aleatoire() * 10, aleatoire() * 10);
                etatEnum = Etat.Attac;
                break;
            case Etat.Attac:
                StartCoroutine(FourchetteAttaque(TimeBeforeFallDown));
                etatEnum = Etat.ForkFalling;
                break;
            case Etat.ForkFalling:
                if (RightHAnd.position.y >= HitHeight)
                {
                    RightHAnd.Translate(-Vector3.up * Time.deltaTime * forkFallSpeed);
                }
                else
                {
                    etatEnum = Etat.LiftFork;
                }
                break;
            case Etat.LiftFork:
                target.SetActive(false);
                StopAllCoroutines();
                etatEnum = Etat.LiftingFork;
                break;
            case Etat.LiftingFork:
                if (RightHAnd.position.y <= forkDefaultHeight)
                {
                    RightHAnd.Translate(Vector3.up * Time.deltaTime * forkLiftSPeed);
                }
                else
                {
                    Destroy(bouffePiquee);
                    etatEnum = Etat.WaitForAttac;
                    attackTypeChosen = AttackType.None;
                }
                break;
        }
    }

    /// <summary>
    /// Any contact in any state forces LiftFork, so a fork that lands on something rises before it
    /// reaches HitHeight.
    /// </summary>
    private void OnCollisionEnter(Collision collision)
    {
        etatEnum = Etat.LiftFork;

        if (collision.gameObject.tag == "Player")
        {
            // The hit player has not been destroyed yet and is still counted, so a count of 1
            // means it is the last one.
            if (GameObject.FindGameObjectsWithTag("Player").Length == 1)
            {
                GameController.gameOver = true;
            }

            Destroy(collision.gameObject);
        }

        if (collision.gameObject.tag == "Bouffe")
        {
            GameController.Instance.projectionManager.Project(3);
            _needSeasonning = true;
            bouffePiquee = collision.gameObject;
            // Parenting to the fork carries the speared object up during the lift.
            collision.gameObject.transform.SetParent(transform);
        }
        if (collision.gameObject.tag == "Ennemi")
        {
            Debug.Log("mange ennemiiiiiiiiiiiii__________________________");
            GameController.Instance.projectionManager.Project(5);
            _needSeasonning = true;
            bouffePiquee = collision.gameObject;
            collision.gameObject.GetComponent<Ennemi>().provoquerDash(0.0f, 15.0f);
            collision.gameObject.transform.SetParent(transform);
        }
    }

    /// <summary>
    /// Returns a value in [-1, 1]: a coin flip picks the sign and a second Random.value picks the
    /// size, so a flip of 0.3 gives a positive result.
    /// </summary>
    private float aleatoire()
    {
        if (UnityEngine.Random.value <= 0.5f)
            return UnityEngine.Random.value;
        else
            return UnityEngine.Random.value * -1;
    }

    /// <summary>
    /// Sets ForkFalling after the given delay, unless the fork has begun to lift: LiftFork stops it.
    /// </summary>
    IEnumerator FourchetteAttaque(float timeBeforeFallDown)
    {
        // On attend que la fourchette arrive au sol
        yield return new WaitForSeconds(timeBeforeFallDown);
        // La fourchette redecend plus violemment
        etatEnum = Etat.ForkFalling;
    }

    IEnumerator leverFourchette()
    {
        // On l'etat d'attente avant de lever la fourchette
        yield return new WaitForSeconds(TimeBeforeLiftingFork);

        // On commence a lever la fourchette
        etatEnum = Etat.LiftingFork;
    }
}
