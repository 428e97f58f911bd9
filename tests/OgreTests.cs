using System.Linq;
using UnityEngine;
using Xunit;

public class OgreTests
{
    // Jobs 11 and 12 rest on this: the effects wear off whoever runs the ogre.
    [Fact]
    public void PlayerOgresPepperFlashesAndSaltWearsOff()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var attaque = Object.FindObjectOfType<AttaqueOgre>();
        Play.Call(attaque, "Pepper");
        Play.Call(attaque, "Sel");
        var enemy = Object.FindObjectsOfType<Ennemi>().First();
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
        Assert.Equal(5, worm.velocity.y);
        Game.Wait(3.1f);
        Play.Call(attaque, "taperTable");
        Assert.Equal(10, worm.velocity.y);
    }
}
