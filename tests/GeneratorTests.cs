/*
 * Tests of ObjectGenerator's level layout. The first frame builds a full row of five numbered
 * blocks at y 6 and loose blocks whose numbers match the generator's arrPoint grid. After a jump
 * far ahead, items, walls and blocks are checked against placement rules. The private
 * GetTypeArrangement is called by reflection to check a bonus star pattern, and one test drives a
 * single sliding block frame by frame.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class GeneratorTests : SceneTest
{
    /// <summary>
    /// Loose blocks hang directly under the ObjectPools root, which leaves out the blocks held as
    /// children of a full row.
    /// </summary>
    private static List<BoxController> StretchBlocks() => Active("Box").Where(b => b.transform.parent.gameObject.name == "ObjectPools").Select(b => b.GetComponent<BoxController>()).ToList();

    [Fact]
    public void AStretchIsBuiltAheadAndItsRowHidesOncePassed()
    {
        SceneGame.Frame();
        GameObject row = Active("StyleBoxFull").Single();
        Assert.Equal(6f, row.transform.position.y);
        for (int i = 0; i < 5; i++)
        {
            // Each of the row's five children is a numbered block of at least 1 whose label shows
            // its number.
            BoxController box = row.transform.GetChild(i).GetComponent<BoxController>();
            Assert.True(box.indext >= 1f);
            Assert.Equal(box.indext.ToString(), Label(box.gameObject));
        }
        int[,] map = Singleton<ObjectGenerator>.Instance.arrPoint;
        List<BoxController> blocks = StretchBlocks();
        Assert.NotEmpty(blocks);
        foreach (BoxController box in blocks)
        {
            // Grid rows start at y 6.5 and columns at x -2, so a block at (-2, 7.5) must equal
            // map[1, 0].
            Assert.Equal((int)box.indext, map[(int)(box.transform.position.y - 6.5f), (int)box.transform.position.x + 2]);
            Assert.Equal(box.indext.ToString(), Label(box.gameObject));
        }
        // Putting the head at y 12, past the row at 6, is expected to hide the row on the next
        // frame.
        Snake.transform.position = new Vector3(0f, 12f);
        SceneGame.Frame();
        Assert.False(row.activeSelf);
    }

    [Fact]
    public void ItemsNeverShareACellWallsKeepOffBlocksAndTheSlidingRowStaysClear()
    {
        // The snake's private speed is set to 0 before it is placed at y 150, so stretches are
        // built ahead of that point during the 0.3 s run.
        Engine.Serialize(Snake, "speedDefault", 0f);
        SceneGame.Frame();
        Snake.transform.position = new Vector3(0f, 150f);
        SceneGame.Run(0.3f);
        List<BoxController> blocks = StretchBlocks();
        List<Vector3> sliding = blocks.Where(b => b.isMoving).Select(b => b.transform.position).ToList();
        List<Vector3> walls = Active("Wall").Select(w => w.transform.position).ToList();
        List<Vector3> items = new[] { "Food", "Stars", "Magnet", "Boomb", "RocketItem", "Power" }.SelectMany(Active).Select(g => g.transform.position)
            .Concat(blocks.Where(b => !b.isMoving).Select(b => b.transform.position)).ToList();
        Assert.NotEmpty(sliding);
        // Positions are rounded to two decimals; if no two items or resting blocks share a cell,
        // the distinct count equals the full count.
        Assert.Equal(items.Count, items.Select(p => (Math.Round(p.x, 2), Math.Round(p.y, 2))).Distinct().Count());
        // No wall may lie half a unit to the side of a resting block on the same row, that is, on
        // the edge of its cell.
        Assert.DoesNotContain(walls, w => blocks.Any(b => Math.Abs(b.transform.position.y - w.y) < 0.01f && Math.Abs(Math.Abs(b.transform.position.x - w.x) - 0.5f) < 0.01f && !b.isMoving));
        // On a row with a sliding block, no wall or item may sit at any other x, leaving the
        // block's path clear.
        Assert.DoesNotContain(walls.Concat(items), p => sliding.Any(s => Math.Abs(s.y - p.y) < 0.01f && p.x != s.x));
    }

    [Fact]
    public void TheZigzagBonusPatternKeepsEveryStarOnTheBoard()
    {
        SceneGame.Frame();
        List<GameObject> before = Active("Stars");
        typeof(ObjectGenerator).GetMethod("GetTypeArrangement", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Singleton<ObjectGenerator>.Instance, new object[] { 3 });
        // New stars are sorted upward and turned into columns 0 to 4 by adding 2 to their rounded
        // x.
        int[] columns = Active("Stars").Except(before).OrderBy(s => s.transform.position.y).Select(s => (int)Math.Round(s.transform.position.x) + 2).ToArray();
        // Twenty-one stars bounce across the board edge to edge, so every column stays within 0 to
        // 4.
        Assert.Equal(new[] { 0, 1, 2, 3, 4, 3, 2, 1, 0, 1, 2, 3, 4, 3, 2, 1, 0, 1, 2, 3, 4 }, columns);
    }

    [Fact]
    public void ASlidingBlockMovesRightForItsDistanceAndBackUntilReset()
    {
        // The block starts in column 0 at x -2 and, with a distance of 4, slides to x 2 and back;
        // the ranges allow a little overshoot per frame.
        BoxController box = Box(-2f, 20f, 5);
        box.isMoving = true;
        box.maxDistance = 4f;
        box.speed = 4f;
        List<float> xs = new List<float>();
        for (int i = 0; i < 110; i++)
        {
            SceneGame.Frame();
            xs.Add(box.transform.position.x);
        }
        Assert.InRange(xs.Max(), 1.95f, 2.09f);
        Assert.InRange(xs.Min(), -2.09f, -1.95f);
        // Reset is expected to both deactivate the block and stop its sliding.
        box.Reset();
        Assert.False(box.gameObject.activeSelf || box.isMoving);
    }
}
