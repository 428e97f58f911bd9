/*
 * When the ogre is a player, steers the fork from the keyboard each frame and, on the fork button,
 * starts a run of strikes if the fork is idle.
 */
using UnityEngine;



public class Ogre : MonoBehaviour
{
    private Fourchette fourchetteCmp;

    [SerializeField]
    private Transform forkTransform;

    private float frameIndependantDelta;
    public float _delta = 0.1f;

    private void Awake()
    {
        fourchetteCmp = forkTransform.gameObject.GetComponent<Fourchette>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.Instance.OgreIsPlayer)
        {

            frameIndependantDelta = _delta * Time.deltaTime;
            // controls
            Vector3 Dir = new Vector3(InputController.OgreKeyboardLeftRight(), 0, InputController.OgreKeyboardUpDown());
            fourchetteCmp.MoveFork2(Dir);
            if (InputController.OgreKeyboardForkAttack() && fourchetteCmp.ForkState == Fourchette.Etat.WaitForAttac)
            {
                // No callback is passed; the strikes repeat wherever the player keeps steering.
                fourchetteCmp.MultipleAttac(null);
            }
        }
    }
}
