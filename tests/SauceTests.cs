using System.Linq;
using UnityEngine;
using Xunit;

public class SauceTests
{
    // Job 13 rests on this: soy slows the enemies, which every script tags "Ennemi".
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
