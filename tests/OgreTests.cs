/*
 * Checks the ogre's fork and special attacks. The AI tests use the OnePlayer level and the player
 * tests use OnePlayerAndOgre. Most tests poll frames with Play.Until on the fork's state, read
 * private fields such as the hand through reflection, and capture Debug.Log output with Play.Log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class OgreTests
{
    static Fourchette Fork() => Object.FindObjectOfType<Fourchette>();

    /// <summary>
    /// The fork's private RightHAnd transform, whose height the tests read to see how far a stab
    /// has gone down.
    /// </summary>
    static Transform Hand() => (Transform)Play.Get(Fork(), "RightHAnd");

    // With the seed's draws: a random stab, then a 3 s follow of the moving worm that stabs it.
    [Fact]
    public void AiPausesThenStabsARandomSpotOrFollowsAWormAndStabsIt()
    {
        Play.Level("OnePlayer", 1);
        UnityEngine.Random.InitState(18);
        var fork = Fork();
        var worm = GameController.Players[0];
        // This is the AI's opening pause: the fork's state does not change in the first 4.5 s.
        Assert.False(Play.Until(() => fork.ForkState != Fourchette.Etat.WaitForAttac, 4.5f));
        var lowest = new Dictionary<string, float>();
        int following = 0;
        float ended = 0, started = 0;
        Play.Until(() =>
        {
            string type = Play.Get(fork, "attackTypeChosen").ToString();
            // Keeps the lowest hand height reached by each attack type, starting from 8.
            lowest[type] = Math.Min(Hand().position.y, lowest.GetValueOrDefault(type, 8));
            bool follow = fork.ForkState == Fourchette.Etat.Follow;
            // The worm moves right only while the fork follows it, so the hand must trail the worm
            // by 0 to 0.2 in x and share its z.
            Host.SetAxis("HorizontalJ1", follow ? 1 : 0);
            if (follow)
            {
                following++;
                Assert.InRange(worm.transform.position.x - Hand().position.x, 0, 0.2f);
                Assert.Equal(worm.transform.position.z, Hand().position.z);
            }
            if (type == "RandomAttack" && fork.ForkState == Fourchette.Etat.LiftingFork)
            {
                // This is overwritten on each lifting frame, so it ends as the last moment of the
                // random stab's lift; started holds the first moment of the follow attack.
                ended = Time.timeSinceLevelLoad;
            }
            if (type == "FollowPlayerAttack" && started == 0)
            {
                started = Time.timeSinceLevelLoad;
            }
            return !worm;
        }, 20);
        Assert.False(worm);
        Assert.True(lowest["RandomAttack"] < 4.5f && lowest["FollowPlayerAttack"] < 6);
        // Between 178 and 182 frames at 60 a second is about 3 s of following. A gap of over 1.9 s
        // separates the two attacks.
        Assert.InRange(following, 178, 182);
        Assert.True(started - ended > 1.9f);
    }

    /// <summary>
    /// Counts the projections at full alpha, that is, the ones just shown.
    /// </summary>
    static int Fresh() => Play.Active<OgreProjection>().Count(p => p.GetComponent<CanvasRenderer>().GetAlpha() > 0.99f);

    // Stabbing where the player holds the fork.
    [Fact]
    public void ForkSkewersFoodAndEnemiesAndRemovesTheWorm()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var fork = Fork();
        // The player holds the fork over (5, 5), where the food is then put.
        fork.MoveFork(5, 5);
        var food = GameObject.FindGameObjectsWithTag("Bouffe")[0];
        food.transform.position = new Vector3(5, 0.5f, 5);
        Play.Tap("Fire1");
        Assert.True(Play.Until(() => food.transform.parent == fork.transform, 1));
        // Skewering food shows three projections and asks for seasoning.
        Assert.Equal(3, Fresh());
        Assert.True(fork.NeedSeasonning);
        Assert.True(Play.Until(() => !food, 1));
        Assert.True(Hand().position.y > 8);

        var enemy = Play.Active<Ennemi>()[0];
        enemy.transform.position = new Vector3(5, 0.6f, 5);
        // There is no new tap: an enemy put at the same spot is expected on the fork within a
        // second, stopped, with five projections at full alpha, and gone within 3 s.
        Assert.True(Play.Until(() => enemy.transform.parent == fork.transform, 1));
        Assert.Equal(5, Fresh());
        Assert.Equal(0, enemy.vitesse);
        Assert.True(Play.Until(() => !enemy, 3));

        var worm = GameController.Players[0];
        worm.transform.position = new Vector3(5, 1, 5);
        // A worm put at the same spot is removed within 2 s, and the game is over.
        Assert.True(Play.Until(() => !worm, 2));
        Assert.True(GameController.gameOver);
    }

    // An effect still on is refused.
    [Fact]
    public void SpecialAttacksSpeedTheEnemiesOnceAndPourSauces()
    {
        Play.Level("OnePlayer", 1);
        var attaque = Object.FindObjectOfType<AttaqueOgre>();
        var enemy = Play.Active<Ennemi>()[0];
        Play.Call(attaque, "Chauffer");
        Play.Call(attaque, "Chauffer");
        // The second Chauffer is refused, leaving 11. Salt then gives 22, twice that, and its
        // second call is refused too.
        Assert.Equal(11, enemy.vitesse);
        Play.Call(attaque, "Sel");
        Play.Call(attaque, "Sel");
        Assert.Equal(22, enemy.vitesse);
        // This enemy is spawned while the effects are on; after 1.6 s both it and the first enemy
        // are at speed 1.
        var late = Object.Instantiate(Game.Enemies[0], new Vector3(-2, 0.6f, 2), Quaternion.identity).GetComponent<Ennemi>();
        Game.Wait(1.6f);
        Assert.Equal(1, enemy.vitesse);
        Assert.Equal(1, late.vitesse);

        // sauceType is a private nested enum, so its values are parsed by name.
        var sauce = typeof(AttaqueOgre).GetNestedType("sauceType", System.Reflection.BindingFlags.NonPublic);
        foreach (var name in new[] { "huile", "soja", "piquante" })
        {
            Play.Call(attaque, "envoyerSauce", Enum.Parse(sauce, name));
        }
        Assert.Equal(new[] { "huile", "soja", "piquante" }, Play.Active<Huile>().Select(h => h.sauce));
        // Each sauce lands within 1 of the centre in x and z, at a height of 0.2.
        Assert.All(Play.Active<Huile>(), h => Assert.True(Math.Abs(h.transform.position.x) <= 1 && h.transform.position.y == 0.2f && Math.Abs(h.transform.position.z) <= 1));
    }

    // AttaqueOgre and Ogre both steer the fork, each at forkMoveSpeed.
    [Fact]
    public void PlayerMovesTheForkStabsFiveTimesAndDrawsASpecialAttack()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var fork = Fork();
        var log = Play.Log();
        Host.SetAxis("Horizontal", 1);
        Game.Wait(0.5f);
        Host.SetAxis("Horizontal", 0);
        // Half a second of stick is expected to bring the hand to x 10.
        Assert.Equal(10, Hand().position.x, 1);
        Play.Tap("Fire1");
        Assert.NotEqual(Fourchette.Etat.WaitForAttac, fork.ForkState);
        // Fire1 starts a series of five stabs that returns to WaitForAttac within 10 s. The
        // following second shows that no AI attack starts.
        Assert.True(Play.Until(() => fork.ForkState == Fourchette.Etat.WaitForAttac, 10));
        Assert.Equal(5, Play.Get(fork, "nbMultipleAttack"));
        Assert.False(Play.Until(() => fork.ForkState != Fourchette.Etat.WaitForAttac, 1));
        // Fire2 draws a special attack, which shows in the log.
        Play.Tap("Fire2");
        Assert.Contains("multipleAttack", log.ToString());
        Assert.Contains("attaque choisie", log.ToString());
    }

    // The AI hands a series of stabs a callback, which runs once the fifth stab is over.
    [Fact]
    public void AiSeriesOfStabsCallsBackWhenItEnds()
    {
        Play.Level("OnePlayer", 1);
        var fork = Fork();
        bool called = false;
        fork.MultipleAttac(() => called = true);
        Assert.True(Play.Until(() => called, 5));
        Assert.Equal(5, Play.Get(fork, "nbMultipleAttack"));
    }

    [Fact]
    public void ForkRefusesAStabWhileBusy()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var fork = Fork();
        var log = Play.Log();
        fork.Attac();
        Host.Frame(1 / 60f);
        Assert.Equal(Fourchette.Etat.ForkFalling, fork.ForkState);
        fork.Attac();
        fork.MultipleAttac(null);
        Assert.Equal(Fourchette.Etat.ForkFalling, fork.ForkState);
        // Both refusals log the message; splitting on it gives one more part than there are
        // matches.
        Assert.Equal(2, log.ToString().Split("ogre already attacking").Length - 1);
        // Once lifting, the fork does not fall again.
        Assert.True(Play.Until(() => fork.ForkState == Fourchette.Etat.LiftingFork, 1));
        Assert.True(Play.Until(() => fork.ForkState != Fourchette.Etat.LiftingFork, 2));
        Assert.Equal(Fourchette.Etat.WaitForAttac, fork.ForkState);
    }

    // After a hit the AI only seasons, once the pause is over.
    [Fact]
    public void AiOnlySeasonsAfterAHit()
    {
        Play.Level("OnePlayer", 1);
        var fork = Fork();
        var log = Play.Log();
        fork.NeedSeasonning = true;
        Assert.True(Play.Until(() => !fork.NeedSeasonning, 6));
        Assert.Contains("attaque choisie", log.ToString());
        Host.Frame(1 / 60f);
        Assert.Equal(Fourchette.Etat.WaitForAttac, fork.ForkState);
        // attackTypeChosen reads None, so no stab was chosen after the seasoning.
        Assert.Equal("None", Play.Get(fork, "attackTypeChosen").ToString());
    }

    // The effects wear off whoever runs the ogre.
    [Fact]
    public void PlayerOgresPepperFlashesAndSaltWearsOff()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var attaque = Object.FindObjectOfType<AttaqueOgre>();
        Play.Call(attaque, "Pepper");
        Play.Call(attaque, "Sel");
        var enemy = Object.FindObjectsOfType<Ennemi>().First();
        // Speed is 2 after pepper and salt. The pepper's flash shows as the fade screen fading one
        // frame later.
        Assert.Equal(2, enemy.vitesse);
        Host.Frame(1 / 60f);
        Assert.True(GameController.Instance.FadeScreen.IsFading);
        Game.Wait(1.6f);
        Assert.Equal(1, enemy.vitesse);
    }

    [Fact]
    public void AiSlamsTheTableAgainOnceThreeSecondsHavePassed()
    {
        Play.Level("OnePlayer", 1);
        var attaque = Object.FindObjectOfType<AttaqueOgre>();
        var worm = GameController.Players[0].GetComponent<Rigidbody>();
        Play.Call(attaque, "taperTable");
        Play.Call(attaque, "taperTable");
        // A second slam within 3 s leaves the worm's upward speed at 5. A slam after 3.1 s brings
        // it to 10.
        Assert.Equal(5, worm.velocity.y);
        Game.Wait(3.1f);
        Play.Call(attaque, "taperTable");
        Assert.Equal(10, worm.velocity.y);
    }
}
