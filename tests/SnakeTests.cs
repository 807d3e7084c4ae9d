/*
 * Tests of the Snake as the game runs: climbing and steering by drag, walls stopping it, tail
 * spacing around a corner, food, bites on numbered blocks, sprite bands, stars, magnet, rocket,
 * power and bomb items, skill cooldowns, the speed step and the black hole bonus map. Objects are
 * placed straight from ObjectPools by index through SceneTest's Pool and Box helpers before frames
 * are run. The snake starts with two tail segments, which the counts below build on.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class SnakeTests : SceneTest
{
    [Fact]
    public void ClimbsSteersByDragWallsStopItAndTheTailFollows()
    {
        SceneGame.Frame();
        Snake.AddTail(10);
        SceneGame.Run(0.5f);
        // After half a second the head is at y 2.08, with the first two segments 0.5 apart behind
        // it.
        Assert.Equal(2.08f, Snake.transform.position.y, 2);
        Assert.Equal(new[] { 1.58f, 1.08f }, Snake.listGameObject.Take(2).Select(g => (float)Math.Round(g.transform.position.y, 2)));
        // One drag unit moves the head about one unit to the right.
        SceneGame.Drag(1);
        Assert.InRange(Snake.transform.position.x, 0.85f, 1f);
        // A pool 7 object at x 1.5 is stretched ten units tall so that it lies beside the head,
        // and a second drag is expected to leave the head near x 1.
        Pool(7, 1.5f, 4f).transform.localScale = new Vector3(1f, 10f, 1f);
        SceneGame.Drag(1);
        Assert.InRange(Snake.transform.position.x, 0.9f, 1.05f);
    }

    [Fact]
    public void TheTailKeepsItsSpacingAcrossACorner()
    {
        SceneGame.Frame();
        Snake.AddTail(8);
        SceneGame.Run(0.5f);
        SceneGame.Drag(1);
        SceneGame.Run(0.2f);
        Vector3[] points = new[] { Snake.positionFinal.position }.Concat(Snake.listGameObject.Select(g => g.transform.position)).ToArray();
        // Each link from positionFinal through the tail is expected to stay between 0.45 and 0.501
        // long, while the last segment is still at x 0 and the head is past x 0.8.
        Assert.All(points.Skip(1).Select((p, i) => Vector3.Distance(p, points[i])), d => Assert.InRange(d, 0.45f, 0.501f));
        Assert.Equal(0f, points.Last().x, 2);
        Assert.True(points[0].x > 0.8f);
    }

    [Fact]
    public void FoodAddsItsNumberOfSegmentsAndTheLabelFollows()
    {
        // Food worth 3 turns the starting two segments into five and the head's label into 5.
        Food food = Pool(0, 0f, 1.5f).GetComponent<Food>();
        food.index = 3;
        food.GetText();
        Assert.Equal("3", Label(food.gameObject));
        SceneGame.Run(0.5f);
        Assert.False(food.gameObject.activeSelf);
        Assert.Equal(5, Snake.listGameObject.Count);
        Assert.Equal("5", Label(Snake.gameObject));
    }

    [Fact]
    public void EachBiteCostsASegmentAndScoresUntilTheBlockExplodes()
    {
        SceneGame.Frame();
        Snake.AddTail(3);
        // Three added segments make five; against a block of 2 the first bite leaves its label at
        // 1, and the second leaves the snake with three segments, the score at 2, the block gone
        // with an effect at its spot, and the head past y 2.
        BoxController box = Box(0f, 2f, 2);
        SceneGame.Run(0.3f);
        Assert.Equal("1", Label(box.gameObject));
        SceneGame.Run(0.5f);
        Assert.Equal(3, Snake.listGameObject.Count);
        Assert.Equal(2, Manager.score);
        Assert.False(box.gameObject.activeSelf);
        Assert.Contains(Active("EffectBox"), e => Vector3.Distance(e.transform.position, box.transform.position) < 0.01f);
        Assert.True(Snake.transform.position.y > 2f);
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(3, 1)]
    [InlineData(5, 2)]
    public void ABlocksSpriteBandComparesItsNumberWithTheSnakesLength(int number, int band)
    {
        SceneGame.Frame();
        Snake.AddTail(8);
        BoxController box = Box(0f, 20f, number);
        // The private sprite array is read by reflection; with ten segments, blocks of 1, 3 and 5
        // are expected to pick bands 0, 1 and 2.
        Sprite[] sprites = (Sprite[])typeof(BoxController).GetField("arrSprite", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(box);
        Assert.Same(sprites[band], box.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void StarsAreCountedTheMagnetDrawsThemAndARocketItemLaunchesTheRocket()
    {
        Pool(11, 0f, 1.2f);
        Pool(10, 1.5f, 3f);
        Pool(19, 0f, 4f);
        SceneGame.Run(1f);
        // One second after placing objects from pools 11, 10 and 19, one star is counted and one
        // rocket is active.
        Assert.Equal(1, Manager.stars);
        Assert.Single(Active("Rocket"));
    }

    [Fact]
    public void PowerSpeedsTheSnakeAndSmashesABlockForItsNumber()
    {
        Pool(20, 0f, 1f);
        BoxController box = Box(0f, 3f, 7);
        SceneGame.Run(0.5f);
        Assert.False(box.gameObject.activeSelf);
        // The power item at y 1 reaches the block of 7 first, which is smashed for 7 points
        // without costing either starting segment.
        Assert.Equal(7, Manager.score);
        Assert.Equal(2, Snake.listGameObject.Count);
        float y = Snake.transform.position.y;
        SceneGame.Run(0.3f);
        // The next 0.3 seconds cover 1.8 units, a speed of 6 units per second.
        Assert.Equal(1.8f, Snake.transform.position.y - y, 2);
    }

    [Fact]
    public void TheBombExplodesTheBlocksOnScreenOnly()
    {
        // The near block at y 4 is within the camera's view and the far one at y 30 is not, so
        // only the near block is expected to explode.
        BoxController near = Box(-2f, 4f, 9), far = Box(2f, 30f, 9);
        Pool(12, 0f, 1f);
        SceneGame.Run(0.5f);
        Assert.False(near.gameObject.activeSelf);
        Assert.True(far.gameObject.activeSelf);
    }

    [Fact]
    public void ASkillButtonFiresOncePerCooldownAndItsImageRunsDown()
    {
        // Zero speed holds the snake still; a second press inside the cooldown must not add a
        // rocket.
        Engine.Serialize(Snake, "speedDefault", 0f);
        GameObject rocket = Manager.imageButtonRocket.gameObject;
        SceneGame.Press(rocket, Manager.ClickRocket);
        SceneGame.Press(rocket, Manager.ClickRocket);
        Assert.Single(Active("Rocket"));
        SceneGame.Run(6f);
        // Six seconds later the rocket image is half run down, and after twelve a press fires a
        // second rocket.
        Assert.Equal(0.5f, Manager.imageButtonRocket.fillAmount, 1);
        SceneGame.Run(6f);
        SceneGame.Press(rocket, Manager.ClickRocket);
        Assert.Equal(2, Active("Rocket").Count);
        SceneGame.Press(Manager.imageButtonBoomb.gameObject, Manager.ClickBoomb);
        SceneGame.Press(Manager.imageButtonPower.gameObject, Manager.ClickPower);
        Assert.True(Manager.imageButtonBoomb.fillAmount < 1f && Manager.imageButtonPower.fillAmount < 1f);
        // Power is expected to switch the first tail segment to the power sprite.
        Assert.Same(Snake.spriteTailSnakePower, Snake.listGameObject[0].GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void TheSpeedStepsUpAfterFiftyUnits()
    {
        // Setting the distance to -49.5 puts the fifty-unit step a few frames away; per-frame
        // climb goes from 0.08 before it to 0.1 after.
        Singleton<ObjectGenerator>.Instance.numberSnakeBlackHoleDistance = -49.5f;
        SceneGame.Run(0.1f);
        float y = Snake.transform.position.y;
        SceneGame.Frame();
        Assert.Equal(0.08f, Snake.transform.position.y - y, 3);
        SceneGame.Run(0.2f);
        y = Snake.transform.position.y;
        SceneGame.Frame();
        Assert.Equal(0.1f, Snake.transform.position.y - y, 3);
    }

    [Fact]
    public void ABlackHoleEntersTheBonusMapAndItsGapLeadsBack()
    {
        SceneGame.Frame();
        Snake.AddTail(5);
        // A black hole from pool 21 on the path is expected to open the bonus map, removing the
        // background and hiding the rocket button.
        Pool(21, 0f, 2f);
        SceneGame.Run(0.5f);
        ObjectGenerator generator = Singleton<ObjectGenerator>.Instance;
        Assert.True(generator.checkBlackHole);
        Assert.Empty(Active("Background"));
        Assert.False(Manager.imageButtonRocket.gameObject.activeSelf);
        GameObject gap = Active("BlackHole").OrderBy(h => h.transform.position.y).Last();
        // The highest black-hole row holds four blocks of 100, leaving one column as the gap.
        Assert.Equal(4, Active("Box").Count(b => Math.Abs(b.transform.position.y - gap.transform.position.y) < 0.01f && b.GetComponent<BoxController>().indext == 100f));
        // Moving the head into the gap's column is expected to lead it back past the gap within
        // six seconds, restoring the background and the rocket button.
        Snake.transform.position = new Vector3(gap.transform.position.x, Snake.transform.position.y);
        SceneGame.Run(6f);
        Assert.False(generator.checkBlackHole);
        Assert.Single(Active("Background"));
        Assert.True(Manager.imageButtonRocket.gameObject.activeSelf);
        Assert.True(Snake.transform.position.y > gap.transform.position.y);
    }
}
