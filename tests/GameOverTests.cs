/*
 * Tests of the death flow run by GameManager: the game-over panel with its countdown, the high
 * score saved under the PlayerPrefs key "HightScore" and reported only when beaten, and the
 * interstitial and scene change to the menu. A block numbered 50 placed in the snake's path forces
 * the death. The last test checks that Continue revives once and that a second death skips the
 * panel.
 */
using UnityEngine;
using Xunit;

public class GameOverTests : SceneTest
{
    [Fact]
    public void GameOverCountsDownSavesAndReportsTheHighScoreShowsAnAdAndLoadsTheMenu()
    {
        PlayerPrefs.SetInt("HightScore", 1);
        // The snake starts with two segments, so against a block of 50 it bites twice, scores 2
        // and dies.
        Box(0f, 2f, 50);
        SceneGame.Run(1f);
        Assert.Equal(StateSnake.Death, Snake.stateSnake);
        // The test expects death to clear the head's sprite.
        Assert.Null(Snake.GetComponent<SpriteRenderer>().sprite);
        SceneGame.Run(2f);
        Assert.True(Manager.panelGameOver.activeSelf);
        // Three seconds in, the countdown is expected to read 3 with its image about half filled.
        Assert.Equal("3", Manager.textDelayBackMenu.text);
        Assert.InRange(Manager.imageDelayBackMenu.fillAmount, 0.4f, 0.6f);
        // The stored 1 is below the score of 2, so 2 is saved and reported through the social log.
        Assert.Equal(2, PlayerPrefs.GetInt("HightScore"));
        Assert.Contains("Social: score 2 reported", Log);
        SceneGame.Run(3f);
        // Three more seconds load the menu; an interstitial is shown and the Audience Network
        // banner is moved to y 10000.
        Assert.Equal("SceneMenu", Engine.scene);
        Assert.Contains("AdMob: interstitial YOUR_ADMOB_INTERSTITIAL_ID shown", Log);
        Assert.Contains("Audience Network: banner YOUR_FB_BANNER_PLACEMENT_ID moved to y 10000", Log);
    }

    [Fact]
    public void ALowerScoreKeepsTheStoredHighScoreUnreported()
    {
        // A stored 10 beats the score of 2, so the save keeps 10 and nothing is reported.
        PlayerPrefs.SetInt("HightScore", 10);
        Box(0f, 2f, 50);
        SceneGame.Run(2f);
        Assert.Equal(10, PlayerPrefs.GetInt("HightScore"));
        Assert.DoesNotContain("reported", Log);
    }

    [Fact]
    public void ContinueRevivesOnceAndASecondDeathGoesStraightToTheMenu()
    {
        Box(0f, 2f, 50);
        SceneGame.Run(1f);
        // Continue is expected to play a rewarded video and revive the snake with three segments,
        // its label matching, and close the panel.
        SceneGame.Press(Manager.panelGameOver, Manager.ClickContinue);
        Assert.Contains("Unity Ads: rewardedVideo shown", Log);
        Assert.Equal(StateSnake.Alive, Snake.stateSnake);
        Assert.Equal(3, Snake.listGameObject.Count);
        Assert.Equal("3", Label(Snake.gameObject));
        Assert.False(Manager.panelGameOver.activeSelf);
        // By 6.5 seconds after reviving, the test expects the head's sprite back.
        SceneGame.Run(6.5f);
        Assert.NotNull(Snake.GetComponent<SpriteRenderer>().sprite);
        // A block of 100 goes 1.5 units ahead of the revived head; the loop runs up to 500 frames
        // until the scene leaves SceneGame and records whether the panel ever opened, which it
        // must not.
        Box(Snake.transform.position.x, Snake.transform.position.y + 1.5f, 100);
        bool panelShown = false;
        for (int i = 0; i < 500 && Engine.scene == "SceneGame"; i++)
        {
            SceneGame.Frame();
            panelShown |= Manager.panelGameOver.activeSelf;
        }
        Assert.Equal("SceneMenu", Engine.scene);
        Assert.False(panelShown);
    }
}
