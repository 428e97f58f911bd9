/*
 * Checks the game controller from the start screen to level changes: the fade on any key, gamepads
 * joining from the menu, debug starts, game over and reload, the candle timer bringing down the
 * cloche and loading the next level, and the controller and worms surviving scene loads. Most
 * tests read the controller's private child objects by field name through Play.Get.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GameControllerTests
{
    /// <summary>
    /// Reads a GameObject field of the controller by name, whether public or not.
    /// </summary>
    static GameObject Child(string field) => (GameObject)Play.Get(GameController.Instance, field);

    /// <summary>
    /// Returns the candleStates list of the single candle timer. It is fetched again after a load
    /// because the new level has its own timer.
    /// </summary>
    static List<GameObject> Candles() => (List<GameObject>)Play.Get(Play.Active<CandleTimer>().Single(), "candleStates");

    // The key stays held, so the fade asked for on every frame is refused while one runs.
    [Fact]
    public void AnyKeyFadesOutHidesTheStartScreenAndFadesIn()
    {
        Game.Start(1);
        var fade = GameController.Instance.FadeScreen;
        Host.Press("Space");
        Game.Wait(0.5f);
        // Halfway into the fade out the alpha is near 0.5 and the start screen is still up. It is
        // gone by 1.5 s, and the fade object is off by 2.5 s.
        Assert.InRange(fade.GetComponent<CanvasRenderer>().GetAlpha(), 0.4f, 0.6f);
        Assert.True(Child("Startscreen").activeSelf);
        Game.Wait(1);
        Assert.False(Child("Startscreen").activeSelf);
        Game.Wait(1);
        Assert.False(fade.gameObject.activeSelf);
    }

    // A gamepad is short until the second one joins; gamepads 1 and 3 take a life bar each.
    [Fact]
    public void MenuShowsProjectionsThenEachGamepadJoinsAndTheLevelStarts()
    {
        Game.Start(1);
        Game.Click("TwoPlayerAndOgre");
        Assert.Equal(10, Play.Active<OgreProjection>().Length);
        Assert.True(Child("DetectControllersImage").activeSelf);
        // Pad 3 moves first and a fifth of a second passes, yet no player is added until pad 1
        // moves as well.
        Host.SetAxis("VerticalJ3", -1);
        Game.Wait(0.2f);
        Assert.Empty(GameController.Players);
        Host.SetAxis("VerticalJ3", 0);
        Host.SetAxis("HorizontalJ1", 1);
        Host.Frame(1 / 60f);
        Host.SetAxis("HorizontalJ1", 0);
        Host.Frame(1 / 60f);
        // Ordered by player index, pad 1's worm stands at (1, 1, 1) and pad 3's worm at (3, 1, 3).
        Assert.Equal(new[] { "(1.00, 1.00, 1.00)", "(3.00, 1.00, 3.00)" }, GameController.Players.OrderBy(p => p.playerIndex).Select(p => p.transform.position.ToString()));
        Assert.Equal(new[] { 3, 3 }, GameController.Players.Select(p => p.nbLifesLeft));
        Assert.Equal(2, Play.Active<Transform>().Count(t => t.gameObject.name.StartsWith("LifeBar")));
        Assert.True(Child("ogre").activeSelf && Child("OgreSpecial1").activeSelf && Child("OgreSpecial2").activeSelf && Child("OgreSlammTable").activeSelf);
        Assert.True(GameController.Instance.OgreIsPlayer);
        Assert.False(Child("ChooseNbPlayerCanvas").activeSelf || Child("DetectControllersImage").activeSelf);
        Assert.Equal("Lvl1", SceneManager.GetActiveScene().name);
        Assert.Single(Play.Active<CandleTimer>());
    }

    // The level's DebugMode makes the controller once, and debug starts one worm.
    [Fact]
    public void DebugModeMakesTheControllerAndStartsOneWorm()
    {
        Game.Build(1);
        // The flag is set on the built controller before Lvl2 loads.
        Game.Controller.GetComponent<GameController>().debug = true;
        Host.Load("Lvl2");
        Assert.Single(Play.Active<GameController>());
        Assert.Equal(1, GameController.Players.Single().playerIndex);
        Assert.True(Child("ogre").activeSelf);
        Host.Frame(1 / 60f);
        // One frame later the active scene is already Lvl3, and there is still just one
        // controller.
        Assert.Equal("Lvl3", SceneManager.GetActiveScene().name);
        Assert.Single(Play.Active<GameController>());
    }

    [Fact]
    public void GameOverShowsThenAKeyAfterTwoSecondsReloadsTheLevel()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var timer = Play.Active<CandleTimer>().Single();
        GameController.Players[0].transform.position = new Vector3(0, -11, 0);
        // Dropping the worm to y -11 ends the game within 0.1 s.
        Game.Wait(0.1f);
        Assert.True(GameController.gameOver);
        Assert.True(Child("gameOverScrren").activeSelf);
        // A key pressed before two seconds have passed is ignored: the old level's timer still
        // exists after the wait. Only the second tap reloads Lvl1 and destroys that timer.
        Play.Tap("Space");
        Game.Wait(2);
        Assert.True(timer);
        Play.Tap("Space");
        Assert.False(timer);
        Assert.False(GameController.gameOver);
        Assert.Equal("Lvl1", SceneManager.GetActiveScene().name);
        Host.Frame(1 / 60f);
        Assert.False(Child("gameOverScrren").activeSelf);
    }

    [Fact]
    public void CandlesBurnThenTheClocheComesDownAndTheNextLevelLoads()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var candles = Candles();
        var cloche = Play.Active<Cloche>().Single();
        // The cloche starts hidden above y 10. The lit candle moves on about every 15 s, at 15.5 s
        // and at 30.5 s, and by 45.5 s the cloche is shown.
        Game.Wait(1.5f);
        Assert.False(cloche.gameObject.activeSelf);
        Assert.True(cloche.transform.position.y > 10);
        Game.Wait(14);
        Assert.Equal(new[] { false, true, false }, candles.Select(c => c.activeSelf));
        Game.Wait(15);
        Assert.Equal(new[] { false, false, true }, candles.Select(c => c.activeSelf));
        Game.Wait(15);
        Assert.True(cloche.gameObject.activeSelf);
        Assert.True(Play.Until(() => GameController.Instance.FadeScreen.gameObject.activeSelf, 2));
        // Within 2 s the fade comes on. Within 3 s more, Lvl2 is active with its first candle lit
        // and the fade off.
        Assert.True(Play.Until(() => SceneManager.GetActiveScene().name == "Lvl2", 3));
        Assert.True(Candles()[0].activeSelf);
        Assert.False(GameController.Instance.FadeScreen.gameObject.activeSelf);
    }

    [Fact]
    public void AfterTheLastLevelNoLevelLoads()
    {
        Game.Build(1);
        Game.Controller.GetComponent<GameController>().debug = true;
        Host.Load("Lvl3");
        Host.Frame(1 / 60f);
        Assert.Equal("Lvl4", SceneManager.GetActiveScene().name);
        var timer = Play.Active<CandleTimer>().Single();
        // From Lvl4 this call loads nothing, so the timer is still there a frame later.
        GameController.Instance.LoadNextLevel();
        Host.Frame(1 / 60f);
        Assert.True(timer);
    }

    [Fact]
    public void TheControllerAndItsWormsLiveOnAcrossLevelLoads()
    {
        Play.Level("OnePlayer", 1);
        var controller = GameController.Instance;
        var worm = GameController.Players[0];
        var plate = Play.Active<SpawnEnnemi>().Single();
        SceneManager.LoadScene("Lvl2");
        Host.Frame(1 / 60f);
        // A direct scene load removes the old level's spawn plate but keeps the controller and the
        // worm, and no second controller appears.
        Assert.False(plate);
        Assert.True(controller && worm);
        Assert.Single(Play.Active<GameController>());
    }
}
