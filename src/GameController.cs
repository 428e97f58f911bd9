/*
 * Runs game setup and flow as a singleton. A menu button calls StartGame, which first switches on
 * controller detection. Update then polls the joysticks every frame until one controller per worm
 * has moved, and calls StartGame again to spawn the players once, show the ogre and load the next
 * level. Players and connected controller indices sit in static lists that the fork and the
 * puddles read. The static gameOver flag is checked every frame so the game over screen can be
 * shown once.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;

using System;

public class GameController : MonoBehaviour
{

    private bool gameOverFirst = false;
    public GameObject gameOverScrren;
    [SerializeField]
    private GameObject Startscreen;

    public bool LoadLevel = false;
    private int currentLevel;
    /// <summary>
    /// Overwritten to 4 in Awake, so scenes up to Lvl4 can be loaded.
    /// </summary>
    private int lvlMax = 3;

    public bool debug;

    /// <summary>
    /// Static, so the flag survives a scene reload. The fork sets it when the last player is hit,
    /// and the game over screen clears it.
    /// </summary>
    [HideInInspector]
    public static bool gameOver = false;

    [SerializeField]
    public OgreProjectionManager projectionManager;
    private static GameController _instance;
    public static GameController Instance
    {
        get
        {
            return _instance;
        }
    }
    private static List<PlayerMouvement> _players;
    public static List<PlayerMouvement> Players
    {
        get
        {
            return _players;
        }
    }
    [SerializeField]
    private Fade _fadeCmp;
    public Fade FadeScreen { get { return _fadeCmp; } }
    private float _fadeInDuration = 1f;
    private float _fadeOutDuration = 1f;
    private float _PepperfadeInDuration = .2f;
    private float _PepperfadeOutDuration = .2f;


    [SerializeField]
    GameObject CAndle;

    /// <summary>
    /// After each scene load, hides the fade overlay and activates the new scene's CandleTimer
    /// object, so every loaded scene needs one.
    /// </summary>
    private void OnLevelWasLoaded(int index)
    {
        FadeScreen.gameObject.SetActive(false);

        CAndle = FindObjectOfType<CandleTimer>().gameObject;
        CAndle.SetActive(true);
    }

    public void LoadNextLevel()
    {
        // currentLevel starts as the build index of the scene open in Awake. For example, from
        // index 0 the first call loads Lvl1, and calls beyond lvlMax do nothing.
        if (currentLevel + 1 <= lvlMax)
        {
            currentLevel++;
            Debug.Log("load next levellllll" + currentLevel);
            SceneManager.LoadScene("Lvl" + currentLevel);
        }
        else
        {
            //Game ENded
        }
    }
    [SerializeField]
    GameObject OgreSpecial1;
    [SerializeField]
    GameObject OgreSpecial2;
    [SerializeField]
    GameObject OgreSlammTable;

    void Awake()
    {
        lvlMax = 4;
        currentLevel = Application.loadedLevel;
        OgreIsPlayer = false;
        _instance = this;
        _players = new List<PlayerMouvement>();
        _connectedControllers = new List<int>();

        // Debug mode skips the menu and the detection step: controller 1 is assumed and a
        // one-player game starts at once.
        if (debug)
        {
            controllerDetected = true;
            _connectedControllers.Add(1);
            StartGame(1, false);
        }
    }
    bool playerSet = false;

    /// <summary>
    /// With an ogre player, the first pass goes to the keyboard ogre and each later pass i uses
    /// controller i - 1. For example, three players with the ogre gives pass 0 to the ogre, and
    /// passes 1 and 2 take controllers 0 and 1 in detection order.
    /// </summary>
    void InitPlayers(int nbPlayer, bool ogrePlayer)
    {
        for (int i = 0; i < nbPlayer; i++)
        {
            if (!ogrePlayer)
            {
                OgreSlammTable.SetActive(false);
                OgreSpecial1.SetActive(false);
                OgreSpecial2.SetActive(false);

                InitPlayer(_connectedControllers[i]);
            }
            else
            {
                if (ogrePlayer && !OgreIsPlayer)
                {
                    OgreIsPlayer = true;
                    OgreSlammTable.SetActive(true);
                    OgreSpecial1.SetActive(true);
                    OgreSpecial2.SetActive(true);
                }
                else
                {
                    InitPlayer(_connectedControllers[i - 1]);
                }

            }
        }
    }
    bool DetectController = false;
    bool controllerDetected = false;

    void InitPlayer(int id)
    {
        Debug.Log("init player " + id);
        // The spawn point follows the controller index, so controller 2 spawns at (2, 1, 2).
        var pos = new Vector3(id, 1, id);
        var worm = (GameObject)Instantiate(playerPrefab, pos, Quaternion.identity);
        worm.transform.SetParent(playerParent.transform);

        var pMvmt = worm.GetComponent<PlayerMouvement>();
        // Life bar picked by the worm's rank, e.g. controllers 1 and 3 take bars 0 and 1.
        pMvmt.Init(id, lifeBars[Players.Count].lifes);


        lifeBars[Players.Count].lifeBarObj.SetActive(true);
        Players.Add(pMvmt);
    }

    public int _nbWorms;
    int _nbPlayers;

    /// <summary>
    /// The ogre plays on the keyboard and needs no controller, so there is one worm fewer than
    /// players when the ogre is a player.
    /// </summary>
    void StartDetectingControllers(int nbPlayer, bool ogrePlayer)
    {
        _nbPlayers = nbPlayer;

        if (ogrePlayer)
        {
            _nbWorms = nbPlayer - 1;

        }
        else
        {
            _nbWorms = nbPlayer;
        }

        DetectController = true;
        DetectControllersImage.SetActive(true);
    }

    void DetectControllers()
    {
        if (DetectController)
        {
            if (_connectedControllers.Count < _nbWorms)
            {
                // Polls joystick axes suffixed 1 to 11 with a 0.2 dead zone. A controller is
                // registered the first time its stick moves, so worm order follows who moves
                // first.
                for (int i = 1; i < 12; i++)
                {
                    if (Mathf.Abs(Input.GetAxisRaw("HorizontalJ" + i)) > .2f || Mathf.Abs(Input.GetAxisRaw("VerticalJ" + i)) > .2f)
                    {
                        if (!_connectedControllers.Contains(i))
                        {
                            Debug.Log("add controller " + i);
                            _connectedControllers.Add(i);
                        }
                    }
                }
            }
            else
            {
                DetectControllersImage.SetActive(false);
                DetectController = false;
                controllerDetected = true;
                // Whether the ogre is a player is recovered from the counts, because StartGame is
                // called again without the original flag.
                if (_nbPlayers == _nbWorms)
                {
                    StartGame(_nbPlayers, false);
                }
                else
                {
                    StartGame(_nbPlayers, true);
                }
            }
        }
    }

    /// <summary>
    /// One HUD bar per worm: the life icons handed to PlayerMouvement and the bar object shown when
    /// the worm spawns.
    /// </summary>
    [System.Serializable]
    class LifeBar
    {
        public List<GameObject> lifes;
        public GameObject lifeBarObj;
    }

    [SerializeField]
    List<LifeBar> lifeBars;

    public bool OgreIsPlayer;

    [SerializeField]
    GameObject playerParent;

    [SerializeField]
    GameObject playerPrefab;

    [SerializeField]
    GameObject ogre;

    [SerializeField]
    GameObject ChooseNbPlayerCanvas;

    [SerializeField]
    GameObject DetectControllersImage;

    static List<int> _connectedControllers;

    /// <summary>
    /// Called twice per game: first to start detection, then from DetectControllers once the
    /// controllers are known. playerSet keeps the players from being spawned twice.
    /// </summary>
    public void StartGame(int nbPlayer, bool ogrePlayer)
    {
        if (controllerDetected)
        {
            if (!playerSet)
            {
                playerSet = true;
                InitPlayers(nbPlayer, ogrePlayer);
            }
            ogre.SetActive(true);
            ChooseNbPlayerCanvas.SetActive(false);
            LoadNextLevel();
        }
        else
        {
            StartDetectingControllers(nbPlayer, ogrePlayer);
        }
    }

    public void OnePlayer()
    {
        // Each menu entry calls the projection manager and then StartGame; for example,
        // TwoPlayerAndOgre passes 3 players, one of them the ogre.
        projectionManager.Project(10);
        StartGame(1, false);
    }

    public void TwoPlayer()
    {
        projectionManager.Project(10);
        StartGame(2, false);
    }

    public void OnePlayerAndOgre()
    {
        projectionManager.Project(10);
        StartGame(2, true);
    }

    public void TwoPlayerAndOgre()
    {
        projectionManager.Project(10);
        StartGame(3, true);
    }


    public void GameOver()
    {
        // The guard makes the screen appear only once, even though Update calls this every frame
        // while gameOver is set.
        if(!gameOverFirst)
        {
            Debug.Log("GameOver");
            gameOverFirst = true;
            gameOverScrren.SetActive(true);
        }
    }

    void Start()
    {
    }
    public void FadePoivre()
    {
        _fadeCmp.FadeOutFadeIn(_PepperfadeOutDuration, _PepperfadeInDuration, null);
    }

    // Update is called once per frame
    void Update()
    {
        DetectControllers();

        if (Input.anyKey)
        {
            if (Startscreen.activeSelf)
            {
                // The start screen is hidden only when the fade reaches its callback.
                FadeScreen.FadeOutFadeIn(_fadeOutDuration, _fadeInDuration, () =>
                {
                    Startscreen.SetActive(false);
                });
            }
        }

        if(gameOver)
        {
            Debug.Log("GameController update");
            this.GameOver();
        }
        else
        {
            gameOverScrren.SetActive(false);
        }
    }
}
