/*
 * Plays the game the way example/start.cs does: each test builds and loads a fresh "game" scene,
 * reads its objects through the scene queries, and drives it with typed commands so that each one
 * runs a single frame. Host keeps the scene, the build and the told messages in static fields, so
 * tests must not run in parallel. The helpers reshape a level to one flower and a chosen hole, or
 * drop a person onto a cell.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// what the game does, played as example/ starts it: a fresh "game" scene for each test, and
// typed commands
public class jobs
{
    /// <summary>
    /// xUnit creates a new instance for each fact, so this reloads "game" every time, and the load
    /// destroys the previous test's objects first.
    /// </summary>
    public jobs() => start.begin();

    static gameManager manager => Object.FindFirstObjectByType<gameManager>();
    static gridCell hole => manager.allGridInScene.Single(c => c.IamHole);
    static hooman[] people => Object.FindObjectsByType<hooman>(FindObjectsSortMode.None);
    static Vector3 at(float x, float y) => new Vector3(x, y);
    /// <summary>
    /// Vector3 == allows 1e-5 of error, so float positions still match; Single fails the test if no
    /// cell, or more than one, sits there.
    /// </summary>
    static gridCell cellAt(float x, float y) => manager.allGridInScene.Single(c => c.transform.position == at(x, y));
    /// <summary>
    /// A line that is not a command fails the test instead of quietly running no frame.
    /// </summary>
    static void play(string line) => Assert.True(start.command(line));

    // one flower left, on the cell at (x, y), and the hole moved to (holeX, holeY)
    static flower arrange(float x, float y, float holeX, float holeY)
    {
        var (holeCell, flowerCell) = (cellAt(holeX, holeY), cellAt(x, y));
        // Both flags are written on every cell, so the old hole and flowered cells are cleared.
        manager.allGridInScene.ForEach(c => (c.IamHole, c.IamFlowered) = (c == holeCell, c == flowerCell));
        manager.allFlowers.Skip(1).ToList().ForEach(f => Object.Destroy(f.gameObject));
        manager.allFlowers.RemoveRange(1, manager.allFlowers.Count - 1);
        var only = manager.allFlowers[0];
        only.transform.position = at(x, y);
        only.closest = flowerCell;
        return only;
    }

    /// <summary>
    /// Dragging from the spawn point reaches the new person, because Host.mouse picks the most
    /// recently created handler, and people.Last() is that person since joined objects go to the
    /// end of the scene.
    /// </summary>
    static hooman place(float x, float y)
    {
        play("click -4 6");
        play($"drag -4 2 {x} {y}");
        return people.Last();
    }

    [Fact]
    public void levelStarts()
    {
        Assert.InRange(manager.allFlowers.Count, 1, 2);
        Assert.DoesNotContain(hole, manager.allFlowers.Select(f => f.closest));
        // The three values are the moves left and both HUD texts.
        Assert.Equal((3, "0", "3"), (manager.MovesLeft, manager.scoreText.text, manager.movesLeftText.text));
        play("");
        Assert.Equal(hole, manager.allGridInScene.Single(c => !c.spriteRenderer.gameObject.activeSelf));
    }

    [Fact]
    public void swapTradesCellWithHole()
    {
        arrange(6, 6, 0, 0);
        var cell = cellAt(2, 0);
        play("click 2 0");
        // The click on (2, 0), next to the hole, swaps the two cells and uses one move: 3 becomes
        // 2.
        Assert.Equal((at(0, 0), at(2, 0), 2), (cell.transform.position, hole.transform.position, manager.MovesLeft));
        // the flower's step marks its cell
        Assert.Equal(8, cellAt(6, 6).estimateDistance);
    }

    [Fact]
    public void swapRules()
    {
        arrange(6, 6, 0, 0);
        place(2, 0);
        // The person placed here is newer than the cell, so this click goes to the person, not the
        // cell; (2, 2) is diagonal to the hole and (0, 0) is the hole itself.
        play("click 2 0");
        play("click 2 2");
        play("click 0 0");
        Assert.Equal((3, at(0, 0)), (manager.MovesLeft, hole.transform.position));
    }

    [Fact]
    public void buttonSpawnsPerson()
    {
        play("click -4 6");
        Assert.Equal(at(-4, 2), people.Single().transform.position);
    }

    [Fact]
    public void dragPlacesPerson()
    {
        var only = arrange(6, 6, 0, 0);
        play("click -4 6");
        var near = place(6, 4);
        Assert.Equal((at(6, 4), true, true), (near.transform.position, near.imDown, cellAt(6, 4).human));
        Assert.Equal(near, only.chasing);
    }

    [Fact]
    public void placementRules()
    {
        arrange(6, 6, 0, 0);
        var person = place(-8, -8);
        // (-8, -8) is off the grid, and the person cannot be set down on the hole.
        play("drag -8 -8 0 0");
        Assert.Equal((at(0, 0), false), (person.transform.position, person.imDown));
        play("drag 0 0 2 2");
        // Once set down at (2, 2), the person stays there when dragged.
        play("drag 2 2 4 4");
        Assert.Equal((at(2, 2), true), (person.transform.position, person.imDown));
        Assert.False(place(2, 2).imDown);
    }

    [Fact]
    public void flowersChaseAndEat()
    {
        var only = arrange(0, 0, 6, 6);
        var person = place(4, 0);
        play("space");
        // Each space moves the flower one cell, 2 units, toward the person at (4, 0).
        Assert.Equal((at(2, 0), at(2, 0)), (only.transform.position, only.render.positions[1]));
        play("space");
        // A destroyed object compares equal to null.
        Assert.Equal((true, false), (person == null, cellAt(4, 0).human));
        Assert.Contains(only.gameObject.name + " played its sound", Host.told);
        play("click -4 6");
        Assert.Equal(people.Single(), only.chasing);
    }

    [Fact]
    public void flowerWaitsForAnotherFlowersCell()
    {
        var only = arrange(0, 0, 6, 6);
        cellAt(2, 0).IamFlowered = true;
        // as after a step, so the placed person turns its aim to (2, 0)
        cellAt(0, 0).estimateDistance = 8;
        place(4, 0);
        play("space");
        Assert.Equal((at(0, 0), cellAt(0, 0), true), (only.transform.position, only.closest, only.closest.IamFlowered));
    }

    [Fact]
    public void flowerFallsIntoHole()
    {
        var only = arrange(0, 0, 2, 0);
        place(4, 0);
        play("space");
        // The flower steps from (0, 0) into the hole at (2, 0) and is destroyed.
        Assert.True(only == null);
        Assert.Equal((0, 6), (manager.allFlowers.Count, manager.MovesLeft));
    }

    [Fact]
    public void levelCleared()
    {
        var score = manager.score;
        manager.allGridInScene.ForEach(c => c.IamFlowered = true);
        manager.allFlowers.ForEach(f => Object.Destroy(f.gameObject));
        manager.allFlowers.Clear();
        // One empty frame clears the level: the score goes up and new flowers match the flowered
        // cells.
        play("");
        Assert.Equal(score + 1, manager.score);
        Assert.Equal(Object.FindObjectsByType<flower>(FindObjectsSortMode.None), manager.allFlowers);
        Assert.Equal(manager.allFlowers.Count, manager.allGridInScene.Count(c => c.IamFlowered));
        Assert.Contains("maso animator trigger clap", Host.told);
        play("");
        Assert.Single(manager.allGridInScene, c => !c.spriteRenderer.gameObject.activeSelf);
    }

    [Fact]
    public void gameOver()
    {
        arrange(6, 6, 0, 0);
        manager.MovesLeft = 1;
        play("click 2 0");
        // LoadScene only sets Host.next, so the scene changes at the start of the following frame.
        play("");
        Assert.Equal("game over", Host.sceneName);
    }

    [Fact]
    public void crossScene()
    {
        manager.MovesLeft = 0;
        play("");
        // "nowhere" is not in the build, so the scene manager refuses it and "game over" stays.
        play("cross nowhere");
        play("");
        Assert.Equal("game over", Host.sceneName);
        play("cross game");
        play("");
        Assert.Equal(("game", 3), (Host.sceneName, manager.MovesLeft));
    }
}
