/*
 * Drives worms through Host input axes and buttons and checks walking, model turning, dashing,
 * life loss on enemy contact, and removal below y = -10. Most tests load a level with Play.Level
 * and read the worms from GameController.Players; the keyboard test builds its scene by hand. Time
 * moves only through Game.Wait and Host.Frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WormTests
{
    // The stick moves the worm and turns its model; A dashes only after the cooldown.
    [Fact]
    public void StickMovesTheWormAndAAfterTheCooldownDashes()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var worm = GameController.Players[0];
        var model = worm.GetComponentInChildren<PlayerLookAt>();
        float z = worm.transform.position.z;
        Host.SetAxis("VerticalJ1", 1);
        // Half a second at full stick moves five units, so walking speed is ten per second; yaw 0
        // means the model faces +z.
        Game.Wait(0.5f);
        Assert.Equal(z + 5, worm.transform.position.z, 1);
        Assert.Equal(0, model.transform.eulerAngles.y, 1);
        Host.SetAxis("VerticalJ1", 0);
        Host.SetAxis("HorizontalJ1", -1);
        float x = worm.transform.position.x;
        // This tap comes too early to dash: in 0.1 s the worm only walks 1 to 1.5 units left, and
        // the model turns to 270.
        Play.Tap("Fire1J1");
        Game.Wait(0.1f);
        Assert.InRange(worm.transform.position.x, x - 1.5f, x - 1);
        Assert.Equal(270, model.transform.eulerAngles.y, 1);
        Game.Wait(1.5f);
        x = worm.transform.position.x;
        Play.Tap("Fire1J1");
        Game.Wait(0.1f);
        // After 1.5 s more, the same tap dashes, covering more than four units in 0.1 s.
        Assert.True(worm.transform.position.x < x - 4);
    }

    [Fact]
    public void KeyboardWormsMoveOnTheArrowsAndDashOnTheirButton()
    {
        Host.Reset(1);
        Joueur joueur = null;
        PlayerMouvement1 worm = null;
        Host.AddScene("Test", () =>
        {
            joueur = new GameObject("Joueur").AddComponent<Joueur>();
            worm = new GameObject("Worm").AddComponent<PlayerMouvement1>();
        });
        Host.Load("Test");
        // The worm is still null until Load runs the scene builder, so Init must follow Load.
        worm.Init(2);
        Game.Wait(2.1f);
        Host.SetAxis("Horizontal", 1);
        Game.Wait(0.5f);
        Assert.Equal(5, joueur.transform.position.x, 1);
        Assert.Equal(5, worm.transform.position.x, 1);
        Host.Press("Fire1");
        Play.Tap("Fire1J2");
        Game.Wait(0.1f);
        Assert.True(joueur.transform.position.x > 9);
        Assert.True(worm.transform.position.x > 9);
        Host.SetAxis("Horizontal", 0);
        Host.SetAxis("Vertical", 1);
        var start = joueur.transform.position;
        Game.Wait(0.5f);
        // Comparing ToString output checks the five-unit move on z only to the printed precision,
        // so tiny float drift cannot fail it.
        Assert.Equal((start + new Vector3(0, 0, 5)).ToString(), joueur.transform.position.ToString());
    }

    // A worm with no life left loses no more.
    [Fact]
    public void AnEnemyTakesALifeAndTurnsBackButADashingWormKnocksItAside()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var worm = GameController.Players[0];
        // Play.Get reads the private _lifes list; its three objects show the lives left, and the
        // last one is hidden first.
        var lifes = (List<GameObject>)Play.Get(worm, "_lifes");
        var enemies = Play.Active<Ennemi>();
        var start = enemies[0].transform.position;
        float yaw = enemies[0].transform.eulerAngles.y;
        enemies[0].transform.position = worm.transform.position;
        Host.Frame(1 / 60f);
        Assert.Equal(2, worm.nbLifesLeft);
        Assert.Equal(new[] { true, true, false }, lifes.Select(l => l.activeSelf));
        // Adding 360 before the modulo keeps the yaw change between 0 and 360; for example, going
        // from 10 to 200 gives (10 - 200 + 360) % 360 = 170, a turn-around.
        Assert.InRange((yaw - enemies[0].transform.eulerAngles.y + 360) % 360, 150, 190);

        enemies[0].transform.position = start;
        Game.Wait(2);
        Host.SetAxis("HorizontalJ1", -1);
        // The dash starts one frame before the second enemy is placed on the worm, so the contact
        // happens mid-dash and costs no life.
        Play.Tap("Fire1J1");
        Host.Frame(1 / 60f);
        int lives = worm.nbLifesLeft;
        yaw = enemies[1].transform.eulerAngles.y;
        enemies[1].transform.position = worm.transform.position;
        Host.Frame(1 / 60f);
        Assert.Equal(lives, worm.nbLifesLeft);
        Assert.InRange((enemies[1].transform.eulerAngles.y - yaw + 360) % 360, 40, 130);

        worm.LoseLife();
        worm.LoseLife();
        worm.LoseLife();
        Assert.Equal(0, worm.nbLifesLeft);
        Assert.All(lifes, l => Assert.False(l.activeSelf));
    }

    [Fact]
    public void AWormBelowMinusTenGoesAndTheLastOneEndsTheGame()
    {
        Play.Level("TwoPlayer", 1, 2);
        var worms = GameController.Players.ToList();
        // At y = -10.5 the worm is just under the -10 limit, and one frame removes it; the game
        // ends only when the second worm goes too.
        worms[0].transform.position = new Vector3(0, -10.5f, 0);
        Host.Frame(1 / 60f);
        Assert.False(worms[0]);
        Assert.False(GameController.gameOver);
        worms[1].transform.position = new Vector3(0, -10.5f, 0);
        Host.Frame(1 / 60f);
        Assert.False(worms[1]);
        Assert.True(GameController.gameOver);
    }
}
