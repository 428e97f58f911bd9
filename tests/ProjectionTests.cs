/*
 * Checks the ogre projections, overlays drawn from an object pool. Choosing a mode shows ten on
 * random rectangles, which fade to half alpha by 1.5 s and are gone by 3.1 s. The same objects are
 * then reused, and the pool grows to 25 when 25 are asked for.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ProjectionTests
{
    [Fact]
    public void ProjectionsShowOnRandomRectanglesFadeOutAndAreReused()
    {
        Game.Start(1);
        Game.Click("OnePlayer");
        var shown = Play.Active<OgreProjection>();
        Assert.Equal(10, shown.Length);
        Assert.All(shown.Select(p => p.GetComponent<RectTransform>()), r =>
        {
            Assert.InRange(r.anchorMin.x, 0, 1);
            // Each rectangle reaches three times its lower corner, capped at 1: a corner at 0.2
            // reaches 0.6, and one at 0.5 reaches 1.
            Assert.Equal(Mathf.Min(1, r.anchorMin.x * 3), r.anchorMax.x);
            Assert.Equal(Mathf.Min(1, r.anchorMin.y * 3), r.anchorMax.y);
        });
        Assert.Equal(10, shown.Select(p => p.GetComponent<RectTransform>().anchorMin.x).Distinct().Count());
        Game.Wait(1.5f);
        Assert.All(shown, p => Assert.Equal(0.5f, p.GetComponent<CanvasRenderer>().GetAlpha(), 2));
        Game.Wait(1.6f);
        Assert.Empty(Play.Active<OgreProjection>());
        GameController.Instance.projectionManager.Project(10);
        Assert.Equal(shown, Play.Active<OgreProjection>());
        // The pool holds 20 overlays, though only ten are shown.
        Assert.Equal(20, Object.FindObjectOfType<ObjectPoolScript>().pooledObjects.Count);
    }

    [Fact]
    public void PoolGrowsWhenAllItsOverlaysAreShown()
    {
        Game.Start(1);
        GameController.Instance.projectionManager.Project(25);
        Assert.Equal(25, Play.Active<OgreProjection>().Length);
        Assert.Equal(25, Object.FindObjectOfType<ObjectPoolScript>().pooledObjects.Count);
    }
}
