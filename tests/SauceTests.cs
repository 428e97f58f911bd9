/*
 * Drops the Game.Sauces prefabs on a worm or an enemy in a loaded level, steps 1/60 s frames
 * through Host, and checks the sliding, speed and flame state of whatever stands in each puddle.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SauceTests
{
    [Fact]
    public void PuddlesActOnWhatEntersUntilItLeavesSpreadAndGo()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var worm = GameController.Players[0];
        Object.Instantiate(Game.Sauces[0], worm.transform.position, Quaternion.identity);
        // The worm keeps sliding after the stick is released, about one unit in 0.1 s.
        Host.SetAxis("HorizontalJ1", 1);
        Host.Frame(1 / 60f);
        Host.SetAxis("HorizontalJ1", 0);
        Assert.True(worm.isSliding);
        float x = worm.transform.position.x;
        Game.Wait(0.1f);
        Assert.Equal(x + 1, worm.transform.position.x, 1);
        // Moving off the puddle stops the slide on the next frame.
        worm.transform.position = new Vector3(-8, 1, 8);
        Host.Frame(1 / 60f);
        Assert.False(worm.isSliding);

        Object.Instantiate(Game.Sauces[1], worm.transform.position, Quaternion.identity);
        Host.Frame(1 / 60f);
        // 10 / 2.2 is about 4.55; the speed goes back to 10 once the worm leaves.
        Assert.Equal(10 / 2.2f, worm.speed);
        worm.transform.position = new Vector3(-8, 1, -8);
        Host.Frame(1 / 60f);
        Assert.Equal(10, worm.speed);

        var enemy = Object.FindObjectsOfType<Ennemi>().First();
        var spicy = Object.Instantiate(Game.Sauces[2], enemy.transform.position, Quaternion.identity);
        Object.Instantiate(Game.Sauces[0], worm.transform.position, Quaternion.identity);
        Host.Frame(1 / 60f);
        Assert.True(worm.isSliding);
        Assert.Equal(2, enemy.vitesse);
        Assert.Equal(2, enemy.dureeFlamme);
        // With the frame above, this makes 299 frames, just under five seconds, and the spicy
        // puddle is then 5.1 wide; the 300th frame destroys it, so Unity's null check reads false.
        for (int i = 1; i < 299; i++)
        {
            Host.Frame(1 / 60f);
        }
        Assert.Equal(5.1f, spicy.transform.localScale.x, 3);
        Assert.True(spicy);
        Host.Frame(1 / 60f);
        Assert.False(spicy);
        // A puddle that goes lets go of the worm still in it.
        Assert.False(worm.isSliding);
    }

    // Soy slows the enemies, which every script tags "Ennemi".
    [Fact]
    public void SoySlowsAnEnemyThatEntersIt()
    {
        Play.Level("OnePlayer", 1);
        var enemy = Object.FindObjectsOfType<Ennemi>().First();
        Object.Instantiate(Game.Sauces[1], enemy.transform.position, Quaternion.identity);
        Host.Frame(1 / 60f);
        Assert.Equal(0.5f, enemy.vitesse);
    }
}
