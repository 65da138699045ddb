/*
 * Follows moving obstacles through time with host waits: a straight mover that is parked until its
 * trigger, moves and is then removed below the view, and a swinging one that a contact stops. It
 * also covers motion values past the sixth in build text, and a Creator marker at the LineSpawner
 * that builds its row. Destroyed obstacles compare equal to null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Moving obstacles, and rows built on demand.</summary>
public class MotionTests : GameTest
{
    static Obstacle At(int i, int j) => Obstacles.Single(o => o.i == i && o.j == j);

    [Fact]
    public void MovingObstacleWaitsForTheTriggerMovesAndIsRemovedBelowTheView()
    {
        EnterGame();
        Obstacle straight = At(12, 5);
        Vector3 start = straight.transform.position;
        // Two seconds after the press, the straight mover is still parked, with its collider off
        // and its x unchanged.
        Run("down 540 1500", "wait 2");
        Assert.False(straight.GetComponent<Collider2D>().enabled);
        Assert.Equal(start.x, straight.transform.position.x);
        Run("wait 0.5");
        Assert.True(straight.GetComponent<Collider2D>().enabled);
        // Half a second later, its collider is on and it moves right at 0.996 per second.
        Assert.Equal(0.996f, straight.rigid.velocity.x, 3);
        Assert.True(straight.transform.position.x > start.x);
        Run("wait 6");
        Assert.True(GameManager.isRunning);
        // By then it has passed below the view and been destroyed, so it compares equal to null
        // and 24 obstacles remain.
        Assert.True(straight == null);
        Assert.Equal(24, Obstacles.Length);
    }

    [Fact]
    public void SwingingObstacleStopsOnAContact()
    {
        // Raising the saved level first makes the game scene build the second level, where the
        // swinging obstacle is at (5, 11).
        SaveLoadManager.increaseLevel();
        EnterGame();
        Obstacle swinging = At(5, 11);
        Run("down 540 1500", "wait 1.3");
        Assert.False(swinging.GetComponent<Collider2D>().enabled);
        Run("wait 0.4");
        Assert.Equal(15, swinging.rigid.angularVelocity, 1);
        Vector3 swung = swinging.transform.position;
        Run("wait 0.1");
        Assert.NotEqual(swung, swinging.transform.position);
        LevelGenerator level = GameManager.instance.levelGenerator;
        // A copy of the first obstacle prefab, placed on the swinging one with its collider on,
        // gives the contact. The position is read 0.05 s later, after the stop, and must not
        // change over the next 0.3 s.
        Object.Instantiate(level.obstacles[0], swinging.transform.position, Quaternion.identity, level.transform).GetComponent<Collider2D>().enabled = true;
        Run("wait 0.05");
        swung = swinging.transform.position;
        Run("wait 0.3");
        Assert.Equal(swung, swinging.transform.position);
    }

    [Fact]
    public void MotionValuesPastTheSixthAreIgnored()
    {
        BuildManager.isBuildModeActive = true;
        // The mover cell carries eight motion values. The test only checks that it still gets its
        // Trig child and that the row's two cells give two obstacles.
        BuildManager.csvText = "C1;;\n1;K0@1@90@12@0@0@2@9;S1";
        EnterGame();
        Obstacle moving = At(1, 1);
        Assert.Equal("Trig", moving.transform.GetChild(0).tag);
        Assert.Equal(2, Obstacles.Length);
    }

    [Fact]
    public void CreatorMarkerAtTheLineSpawnerBuildsItsRow()
    {
        EnterGame();
        LevelGenerator level = GameManager.instance.levelGenerator;
        Vector3 spawner = GameObject.Find("LineSpawner").transform.position;
        // The marker is placed at the LineSpawner and tagged Creator for row 3. It is destroyed
        // and builds row 3 again, adding 4 obstacles, so cell (4, 3) then holds two.
        Obstacle marker = Object.Instantiate(level.obstacles[0], spawner, Quaternion.identity, null);
        marker.tag = "Creator";
        marker.j = 3;
        marker.GetComponent<Collider2D>().enabled = true;
        Run("wait 0.1");
        Assert.True(marker == null);
        Assert.Equal(25 + 4, Obstacles.Length);
        Assert.Equal(2, Obstacles.Count(o => o.i == 4 && o.j == 3));
    }
}
