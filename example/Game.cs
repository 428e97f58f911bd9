// The engine's part: the game's prefabs and scenes, built in code with the serialized values that
// the scripts need, in place of the editor's files.
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Game
{
    public static GameObject Controller, Worm, Projection;
    public static List<GameObject> Enemies, Sauces;

    /// <summary>
    /// Builds the prefabs and the scenes, loads "Menu" and runs its first frame.
    /// </summary>
    public static void Start(int seed)
    {
        Build(seed);
        Host.Load("Menu");
        Host.Frame(1 / 60f);
    }

    public static void Build(int seed)
    {
        Host.Reset(seed);
        // Static in the scripts, so a run starts with it cleared.
        GameController.gameOver = false;

        Projection = Make("Projection");
        Projection.AddComponent<RectTransform>();
        Add<CanvasRenderer>(Projection);
        Add<OgreProjection>(Projection);
        Host.Prefab(Projection);

        Worm = Make("Worm", null, Vector3.zero, "Player");
        Add<PlayerMouvement>(Worm);
        Add<Rigidbody>(Worm);
        Add<Collider>(Worm);
        Add<PlayerLookAt>(Make("Model", Worm, Vector3.zero));
        Host.Prefab(Worm);

        Enemies = new[] { possibleComportement.Rectiligne, possibleComportement.SuiviAleatoire, possibleComportement.SuiviDuHeros }.Select(comportement =>
        {
            var enemy = Make("Ennemi" + comportement, null, Vector3.zero, "Ennemi");
            Add<Ennemi>(enemy, "comportementIA", comportement);
            Add<Rigidbody>(enemy);
            Add<Collider>(enemy);
            Make("ReRot", enemy, Vector3.zero);
            return Host.Prefab(enemy);
        }).ToList();

        Sauces = new[] { "huile", "soja", "piquante" }.Select(sauce =>
        {
            var puddle = Make("Sauce " + sauce);
            puddle.transform.localScale = new Vector3(1, 0.1f, 1);
            Add<Huile>(puddle, "sauce", sauce);
            Add<Collider>(puddle, "isTrigger", true);
            return Host.Prefab(puddle);
        }).ToList();

        BuildController();

        Host.AddScene("Menu", () => Add<DebugMode>(Make("DebugMode"), "superDaddyPrefab", Controller));
        for (int level = 1; level <= 4; level++)
        {
            Host.AddScene("Lvl" + level, () =>
            {
                Add<DebugMode>(Make("DebugMode"), "superDaddyPrefab", Controller);
                Make("Assiette", null, Vector3.zero).transform.localScale = new Vector3(6, 0.2f, 6);
                Add<Collider>(Make("Carotte", null, new Vector3(-1.5f, 0.5f, 0.5f), "Bouffe"));
                Add<Collider>(Make("Tomate", null, new Vector3(0.5f, 0.5f, -1.5f), "Bouffe"));
                var cloche = Add<Cloche>(Make("Cloche", null, Vector3.zero));
                var timer = Make("CandleTimer");
                var candles = Enumerable.Range(1, 3).Select(i => Make("Bougie" + i, timer, new Vector3(3.5f, 0.5f, i - 2f), null, false)).ToList();
                Add<CandleTimer>(timer, "clocheScript", cloche, "candleStates", candles);
                Add<SpawnEnnemi>(Make("SpawnEnnemi"), "ennemiPossible", Enemies, "nombreDeChaqueEnnemi", new List<int> { 1, 1, 1 }, "rayonDeLaZoneDeSpawn", 2f);
            });
        }
    }

    static void BuildController()
    {
        Controller = Make("GameController");
        var camera = Make("Main Camera", Controller, new Vector3(0, 10, -10), "MainCamera");
        camera.transform.eulerAngles = new Vector3(30, 0, 0);
        Add<Camera>(camera);
        Add<CameraController>(camera);
        var fade = Make("Fade", Controller, Vector3.zero, null, false);
        Add<Fade>(fade, "_fadeInOutRenderer", Add<CanvasRenderer>(fade, "alpha", 0f));
        var gameOverScreen = Make("GameOverScreen", Controller, Vector3.zero, null, false);
        Add<GameOver>(gameOverScreen);

        var lifeBarType = typeof(GameController).GetNestedType("LifeBar", BindingFlags.NonPublic);
        var lifeBars = (IList)System.Activator.CreateInstance(typeof(List<>).MakeGenericType(lifeBarType));
        for (int i = 1; i <= 2; i++)
        {
            var bar = Make("LifeBar" + i, Controller, Vector3.zero, null, false);
            var lifeBar = System.Activator.CreateInstance(lifeBarType, true);
            Set(lifeBar, "lifes", Enumerable.Range(1, 3).Select(n => Make("Life" + n, bar, Vector3.zero)).ToList());
            Set(lifeBar, "lifeBarObj", bar);
            lifeBars.Add(lifeBar);
        }

        var ogre = Make("Ogre", Controller, Vector3.zero, null, false);
        var hand = Make("RightHand", ogre, new Vector3(0, 8, 0));
        var fork = Make("Fork", hand, new Vector3(0, 4, 0));
        Add<Fourchette>(fork, "RightHAnd", hand.transform, "target", Make("Target", hand, new Vector3(0, 0.1f, 0), null, false));
        Add<Collider>(fork);
        Add<AttaqueOgre>(ogre, "fourchetteObject", hand, "HuileObject", Sauces[0], "SojaObject", Sauces[1], "PiquanteObject", Sauces[2], "force", 5f);
        Add<Ogre>(ogre, "forkTransform", fork.transform);

        var projections = Make("Projections", Controller);
        var pool = Add<ObjectPoolScript>(projections, "pooledObject", Projection);

        Add<GameController>(Controller,
            "gameOverScrren", gameOverScreen,
            "Startscreen", Make("StartScreen", Controller),
            "projectionManager", Add<OgreProjectionManager>(projections, "_objectPoolScript", pool),
            "_fadeCmp", fade.GetComponent<Fade>(),
            "OgreSpecial1", Make("OgreSpecial1", Controller, Vector3.zero, null, false),
            "OgreSpecial2", Make("OgreSpecial2", Controller, Vector3.zero, null, false),
            "OgreSlammTable", Make("OgreSlammTable", Controller, Vector3.zero, null, false),
            "lifeBars", lifeBars,
            "playerParent", Make("Players", Controller),
            "playerPrefab", Worm,
            "ogre", ogre,
            "ChooseNbPlayerCanvas", Make("ChooseNbPlayer", Controller),
            "DetectControllersImage", Make("DetectControllers", Controller, Vector3.zero, null, false),
            "_nbWorms", 1);
        Add<PersistentObject>(Controller);
        Add<InputController>(Controller);
        Host.Prefab(Controller);
    }

    static GameObject Make(string name, GameObject parent = null, Vector3 position = default, string tag = null, bool active = true)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        go.transform.SetParent(parent?.transform);
        go.tag = tag ?? go.tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Adds a component and sets its fields, given as name, value pairs, as the editor would.
    /// </summary>
    static T Add<T>(GameObject go, params object[] fields) where T : Component, new()
    {
        var c = go.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>
    /// A menu button, as the player clicks it.
    /// </summary>
    public static bool Click(string button)
    {
        if (!new[] { "OnePlayer", "TwoPlayer", "OnePlayerAndOgre", "TwoPlayerAndOgre" }.Contains(button))
        {
            return false;
        }
        typeof(GameController).GetMethod(button).Invoke(GameController.Instance, null);
        return true;
    }

    /// <summary>
    /// Runs frames of 1/60 s for that long.
    /// </summary>
    public static void Wait(float seconds)
    {
        for (int i = System.Math.Max(1, (int)System.Math.Round(seconds * 60)); i > 0; i--)
        {
            Host.Frame(1 / 60f);
        }
    }

    public static void Show()
    {
        foreach (var go in Object.FindObjectsOfType<GameObject>())
        {
            string path = go.name;
            for (var t = go.transform.parent; t; t = t.parent)
            {
                path = t.gameObject.name + "/" + path;
            }
            string line = $"{path} [{go.tag}] at {go.transform.position} turned {go.transform.eulerAngles}";
            if (go.GetComponent<CanvasRenderer>())
            {
                line += " alpha " + go.GetComponent<CanvasRenderer>().GetAlpha().ToString("0.00", CultureInfo.InvariantCulture);
            }
            if (go.GetComponent<Camera>())
            {
                line += " field of view " + go.GetComponent<Camera>().fieldOfView.ToString(CultureInfo.InvariantCulture);
            }
            if (go.GetComponent<Rigidbody>() && go.GetComponent<Rigidbody>().velocity.magnitude > 0)
            {
                line += " velocity " + go.GetComponent<Rigidbody>().velocity;
            }
            System.Console.WriteLine(line);
        }
    }
}
