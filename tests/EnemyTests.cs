/*
 * Plays the one-player level with an ogre to check the enemies: where they spawn, how each
 * behaviour moves, when they turn back, and how fire passes from a fireball to one enemy and from
 * it to another before wearing off.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests
{
    static float Flat(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, 0, a.z - b.z).magnitude;

    /// <summary>
    /// Gives the yaw change from a starting yaw in [0, 360). Adding 360 keeps the operand of %
    /// positive, so a yaw of 10 that became 190 gives 180, and a yaw of 350 that became 10 gives
    /// 20.
    /// </summary>
    static float Turn(Ennemi enemy, float yaw) => (enemy.transform.eulerAngles.y - yaw + 360) % 360;

    [Fact]
    public void EnemiesSpawnInTheSquareAndGoStraightToRandomGoalsOrAfterTheHero()
    {
        Game.Start(1);
        Game.Click("OnePlayerAndOgre");
        Host.SetAxis("HorizontalJ1", 1);
        // Moving the first pad's stick joins the worm, and enemies are expected within a second.
        Play.Until(() => Play.Active<Ennemi>().Any(), 1);
        Host.SetAxis("HorizontalJ1", 0);
        var enemies = Play.Active<Ennemi>();
        Assert.Equal(new[] { possibleComportement.Rectiligne, possibleComportement.SuiviAleatoire, possibleComportement.SuiviDuHeros }, enemies.Select(e => e.comportementIA));
        Assert.All(enemies, e => Assert.True(Mathf.Abs(e.transform.position.x) <= 2 && e.transform.position.y == 0.6f && Mathf.Abs(e.transform.position.z) <= 2));
        Host.Frame(1 / 60f);
        // The straight one moves on its own axes; turned or not, the followers head for their goals.
        enemies[1].transform.eulerAngles = enemies[2].transform.eulerAngles = new Vector3(0, 180, 0);
        var before = enemies.Select(e => e.transform.position).ToArray();
        var goal = (Vector3)Play.Get(enemies[1], "but");
        var worm = GameController.Players[0].transform.position;
        Game.Wait(0.25f);
        var step = enemies[0].transform.position - before[0];
        Game.Wait(0.25f);
        // Equal steps in both quarter seconds show a constant velocity, and a step of 0.25 in 0.25
        // s is a speed of 1.
        Assert.Equal(step.ToString(), (enemies[0].transform.position - before[0] - step).ToString());
        Assert.Equal(0.25f, step.magnitude, 2);
        // Over the half second each follower gets 0.5 nearer its goal, also a speed of 1, although
        // it was turned to face away.
        Assert.Equal(Flat(goal, before[1]) - 0.5f, Flat(goal, enemies[1].transform.position), 2);
        Assert.Equal(Flat(worm, before[2]) - 0.5f, Flat(worm, enemies[2].transform.position), 2);

        enemies[0].Mourir();
        Host.Frame(1 / 60f);
        // Unity objects convert to false once destroyed, and this assert relies on that.
        Assert.False(enemies[0]);
    }

    [Fact]
    public void EnemiesTurnBackAtThePlatesEdgeAtWallsAndAtEachOther()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var enemies = Play.Active<Ennemi>();
        var yaws = enemies.Select(e => e.transform.eulerAngles.y).ToArray();
        // Enemy 0 goes out to x 3.5 and the Bord wall is put on enemy 1. Enemy 2 stands alone as
        // the control that keeps its yaw.
        enemies[0].transform.position = new Vector3(3.5f, 0.6f, 0);
        var wall = new GameObject("Bord");
        wall.AddComponent<Collider>();
        wall.transform.position = enemies[1].transform.position = new Vector3(-1, 0.6f, -2);
        enemies[2].transform.position = new Vector3(-2, 0.6f, 0);
        Host.Frame(1 / 60f);
        Assert.InRange(Turn(enemies[0], yaws[0]), 170, 210);
        Assert.InRange(Turn(enemies[1], yaws[1]), 170, 210);
        Assert.Equal(yaws[2], enemies[2].transform.eulerAngles.y);
        // Putting enemy 1 onto enemy 2 makes each of them turn back from the other.
        enemies[1].transform.position = enemies[2].transform.position;
        yaws = enemies.Select(e => e.transform.eulerAngles.y).ToArray();
        Host.Frame(1 / 60f);
        Assert.InRange(Turn(enemies[1], yaws[1]), 170, 210);
        Assert.InRange(Turn(enemies[2], yaws[2]), 170, 210);
    }

    [Fact]
    public void EnemiesCatchFireFromAFireballOrABurningEnemyThenGoOut()
    {
        Play.Level("OnePlayerAndOgre", 1);
        var enemies = Play.Active<Ennemi>();
        var boule = new GameObject("Boule");
        boule.AddComponent<Collider>();
        boule.transform.position = enemies[0].transform.position;
        boule.AddComponent<BouleDeFeu>();
        Host.Frame(1 / 60f);
        Assert.Equal(2.5f, enemies[0].vitesse);
        Object.Destroy(boule);
        enemies[0].transform.position = enemies[1].transform.position;
        Host.Frame(1 / 60f);
        Assert.Equal(2.5f, enemies[1].vitesse);
        Assert.Equal(10, enemies[1].dureeFlamme);
        // With the other two gone, nothing else meets enemy 1 while its ten-second flame runs out,
        // after which its speed is expected back at 1.
        enemies[0].Mourir();
        enemies[2].Mourir();
        Game.Wait(10);
        Assert.Equal(1, enemies[1].vitesse);
    }
}
