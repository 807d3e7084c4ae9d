/*
 * Tests of the game's services: AudioManager's volumes and clip lookup surviving a scene reload,
 * ButtonGameOtherApp fetching its icon from a LocalServer and caching it, ObjectPools growing and
 * reusing objects, a timed effect returning to its pool, the background's texture offset,
 * LevelGame kept as a single object across scenes, and button listeners not outliving their scene.
 * Each test starts from the fresh engine and save folder that SceneTest sets up.
 */
using System.Collections.Generic;
using System.Linq;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : SceneTest
{
    [Fact]
    public void VolumesAreAppliedAndSavedAndAClipPlaysByNameOnly()
    {
        SceneGame.Frame();
        // Music goes to 0.3 and effects to 0.5; the effect volume is expected on the snake's
        // AudioSource at once.
        Singleton<AudioManager>.Instance.SetMusicVolume(0.3f);
        Singleton<AudioManager>.Instance.SetEffectVolume(0.5f);
        Assert.Equal(0.5f, Snake.GetComponent<AudioSource>().volume);
        // Reloading the scene checks that both volumes were saved and are applied again.
        Engine.LoadScene("SceneGame");
        SceneGame.Frame();
        AudioManager audio = Singleton<AudioManager>.Instance;
        Assert.Equal(0.3f, audio.GetMusicVolume());
        Assert.Equal(0.5f, Snake.GetComponent<AudioSource>().volume);
        // The key "BOMNO" is expected to play the clip named "BomNo", while an unknown key throws
        // KeyNotFoundException.
        audio.Play("BOMNO");
        Assert.Equal("BomNo", Snake.GetComponent<AudioSource>().oneShot.name);
        Assert.Throws<KeyNotFoundException>(() => audio.Play("Nope"));
    }

    [Fact]
    public void TheOtherAppButtonDownloadsItsIconOnceThenReadsTheCacheAndOpensItsLink()
    {
        // Only an image header is served, which the stub Texture2D reads for the size.
        byte[] png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 64, 0, 0, 0, 32 };
        using LocalServer server = new LocalServer(png);
        ButtonGameOtherApp first = Button(server.url + "icon.png");
        SceneGame.Frame();
        ButtonGameOtherApp second = Button(server.url + "icon.png");
        SceneGame.Frame();
        // Both buttons use the same URL, yet only one request reaches the server, so the second
        // button's icon comes from the cache; both sprites get a width of 64.
        Assert.Equal(1, server.requests);
        Assert.All(new[] { first, second }, b => Assert.Equal(64f, b.GetComponent<Image>().sprite.rect.width));
        // A click is expected to log the opening of the configured app link.
        second.Onclick();
        Assert.Contains("Application: open " + Config.LINK_APP, Log);
    }

    private static ButtonGameOtherApp Button(string image)
    {
        GameObject go = new GameObject("ButtonGameOtherApp");
        go.AddComponent<Image>();
        ButtonGameOtherApp button = go.AddComponent<ButtonGameOtherApp>();
        button.SetParam(Config.LINK_APP, image);
        return button;
    }

    [Fact]
    public void AUsedUpPoolGrowsAndHandsBackFreedObjects()
    {
        // Pool 13 is asked for six objects while none are returned; all six are distinct and the
        // sixth is parented under the pool root, so the pool grew.
        List<GameObject> handed = Enumerable.Range(0, 6).Select(i => Pool(13, 0f, 50f)).ToList();
        Assert.Equal(6, handed.Distinct().Count());
        Assert.Same(Singleton<ObjectPools>.Instance.transform, handed[5].transform.parent);
        // Once one object is deactivated, the next request is expected to hand back that same
        // object.
        Singleton<ObjectPools>.Instance.Deactivate(handed[2]);
        Assert.Same(handed[2], Pool(13, 0f, 50f));
    }

    [Fact]
    public void ATimedEffectReturnsToItsPoolAndResetsItsAnimation()
    {
        // The effect from pool 1 is still active at 0.9 seconds and gone by 1.1, with its
        // animation track cleared and its skeleton back in the setup pose.
        GameObject effect = Pool(1, 0f, 50f);
        SkeletonAnimation animation = effect.GetComponent<SkeletonAnimation>();
        animation.state.SetAnimation(0, "animation", false);
        SceneGame.Run(0.9f);
        Assert.True(effect.activeSelf);
        SceneGame.Run(0.2f);
        Assert.False(effect.activeSelf);
        Assert.Null(animation.state.current);
        Assert.True(animation.skeleton.inSetupPose);
    }

    [Fact]
    public void TheBackgroundOffsetFollowsTheCamera()
    {
        SceneGame.Run(1f);
        GameObject background = Active("Background").Single();
        float offset = background.GetComponent<MeshRenderer>().material.mainTextureOffset.y;
        Assert.True(offset > 0f);
        // The offset is expected to equal (y - 2.5) * 0.02, so a background at y 3.5 gives 0.02.
        Assert.Equal((background.transform.position.y - 2.5f) * 0.02f, offset, 2);
    }

    [Fact]
    public void LevelGameIsKeptOnceAcrossScenesAndTheTailTakesTheChosenSnakesSprite()
    {
        SceneGame.Frame();
        LevelGame level = Singleton<LevelGame>.Instance;
        Engine.LoadScene("SceneGame");
        // After a reload, exactly one LevelGame exists and it is the same instance as before.
        Assert.Single(Engine.objects, g => g.GetComponent<LevelGame>() != null);
        Assert.Same(level, Object.FindObjectOfType<LevelGame>());
        // A tail made after the reload takes the chosen snake's tail sprite within a frame.
        GameObject tail = new GameObject("Tail");
        tail.AddComponent<SpriteRenderer>();
        tail.AddComponent<TailSnake>();
        SceneGame.Frame();
        Assert.Same(level.snake.spriteTailSnake, tail.GetComponent<SpriteRenderer>().sprite);
    }

    [Fact]
    public void ListenersGoWithTheirScene()
    {
        SceneGame.Frame();
        // After a reload, one press must launch exactly one rocket; a listener left over from the
        // first scene would add a second.
        Engine.LoadScene("SceneGame");
        SceneGame.Frame();
        SceneGame.Press(Manager.imageButtonRocket.gameObject, Manager.ClickRocket);
        Assert.Single(Active("Rocket"));
    }
}
