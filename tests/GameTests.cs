/*
 * xUnit checks of the game's scripts, run on the stubbed engine. Every test first rebuilds the
 * scene with Scene.Build, which resets the global engine state. It then drives the scene with
 * Engine.Frame, Scene.Touch or direct calls and asserts on positions, names, colors and text.
 * Chain, Top and Tails read the PatternManager's section list, a section's top edge and the tail
 * copies in the scene. Frame counts stand for time, since each frame advances Time.time by 0.02 s.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The tests share one class so that they run one at a time: the engine stand-in is global.
public class GameTests {

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Frame();
    }

    static GameObject[] Chain() { return Scene.patternManager.patternList.ToArray(); }
    /// <summary>
    /// This is where the next section should start: a section at y 0 with length 18 has its top at
    /// 18.
    /// </summary>
    static float Top(GameObject section) { return section.transform.position.y + section.GetComponent<Pattern>().length; }
    static GameObject[] Tails() { return Engine.objects.Where(o => o.GetComponent<PlayerTail>() != null).ToArray(); }

    [Fact]
    public void ChainKeepsThreeStackedSections()
    {
        Scene.Build(false);
        Frames(1);
        GameObject[] chain = Chain();
        Assert.Equal(3, chain.Length);
        Assert.Equal(Top(chain[0]), chain[1].transform.position.y, 3);
        Assert.Equal(Top(chain[1]), chain[2].transform.position.y, 3);

        // Dropping the first section to y -40 should make the manager destroy it and stack a new
        // section on the last one within six frames.
        chain[0].transform.position = new Vector3(0f, -40f, 0f);
        Frames(6);
        // A destroyed object tests false through Object's bool operator, so this checks that the
        // section was destroyed.
        Assert.False(chain[0]);
        GameObject[] now = Chain();
        // The two remaining sections move up the list, and the new third one sits on top of the
        // old last one.
        Assert.Equal(new[] { chain[1], chain[2] }, now.Take(2));
        Assert.Equal(Top(chain[2]), now[2].transform.position.y, 3);
    }

    [Theory]
    [InlineData(false, 0, "startPatterns.")]
    [InlineData(false, 901, "deathPatterns1.")]
    [InlineData(true, 901, "testPatterns.")]
    public void ScorePicksTheSecondSectionsPool(bool testMode, int score, string pool)
    {
        Scene.Build(testMode);
        // The score is set before the first frame so that it governs the choice of the second
        // section.
        Scene.gameController.gameScore = score;
        Frames(1);
        Assert.StartsWith(pool, Chain()[1].name);
    }

    [Fact]
    public void UsedUpSequenceIsDrawnForTheScoreThen()
    {
        Scene.Build(false);
        Frames(1);
        Scene.gameController.gameScore = 1000;
        // Start read two of the 30 entries; 28 more finish the sequence.
        for (int i = 0; i < 29; i++)
        {
            Assert.DoesNotContain(Chain(), s => s.name.StartsWith("deathPatterns1."));
            // Each pass drops the bottom section out of view, so one new section is drawn from the
            // sequence.
            Chain()[0].transform.position = new Vector3(0f, -100f, 0f);
            Frames(5);
        }
        Assert.StartsWith("deathPatterns1.", Chain()[2].name);
    }

    [Fact]
    public void SectionsScrollDownEachStep()
    {
        Scene.Build(false);
        Frames(1);
        float y = Chain()[0].transform.position.y;
        Frames(1);
        // One frame is one physics step, so the section falls by curScrollSpeed, 0.1, checked to
        // four places.
        Assert.Equal(y - Scene.gameController.curScrollSpeed, Chain()[0].transform.position.y, 4);
    }

    [Fact]
    public void BackgroundBelowTheScreenComesBackHigher()
    {
        Scene.Build(false);
        GameObject background = GameObject.Find("Background");
        background.transform.position = new Vector3(0f, -14.85f, 1f);
        Frames(1);
        Assert.True(background);
        Frames(1);
        Assert.False(background);
        // Two steps of 0.1 take the background from -14.85 to -15.05. The original is destroyed on
        // the second frame, and Find then returns the copy, 25 units higher at 9.95.
        Assert.Equal(-15.05f + 25f, GameObject.Find("Background").transform.position.y, 3);
    }

    [Fact]
    public void DragMovesThePlayerWithinTheEdges()
    {
        Scene.Build(false);
        Frames(1);
        Scene.Touch(540f, 640f);
        Vector3 pos = Scene.player.transform.position;
        // The drag moves 100 pixels right on the 1080-wide screen: 100 / 1080 × 5 × 55 × 0.02 ×
        // 1.7 ≈ 0.8657 units of x, and y is untouched.
        Assert.Equal(100f / 1080f * 5f * 55f * Time.deltaTime * 1.7f, pos.x, 4);
        Assert.Equal(-3f, pos.y);

        Scene.Touch(540f, 0f);
        pos = Scene.player.transform.position;
        // A 540-pixel drag to the left would reach far past -2.3, so the player stops at that
        // edge, with z kept at -1.
        Assert.Equal(-2.3f, pos.x, 4);
        Assert.Equal(-1f, pos.z);

        Scene.gameController.SetStateResult();
        Scene.Touch(0f, 1080f);
        // Once play has ended, a full drag to the right leaves x where it was.
        Assert.Equal(-2.3f, Scene.player.transform.position.x, 4);
    }

    [Fact]
    public void EatingAddsLifeUpToTheCapAndFlashes()
    {
        Scene.Build(false);
        Frames(1);
        Color before = Scene.player.script.color;
        Scene.player.IncreaseLife(5);
        // Life starts at 10, so eating 5 gives 15. The script's color and the block's sprite color
        // change together.
        Assert.Equal("15", Scene.player.textLife.text);
        Assert.NotEqual(before, Scene.player.script.color);
        Assert.Equal(Scene.player.script.color, GameObject.Find("player_block").GetComponent<SpriteRenderer>().color);
        Frames(5);
        // The scale is 1 five frames after eating and is back to 0.9 six frames later.
        Assert.Equal(1f, Scene.player.transform.localScale.x, 3);
        Frames(6);
        Assert.Equal(0.9f, Scene.player.transform.localScale.x, 3);

        Scene.player.IncreaseLife(2000);
        // Life is capped at 999.
        Assert.Equal("999", Scene.player.textLife.text);
    }

    [Fact]
    public void HitsTakeLifeAndScoreUntilPlayEnds()
    {
        Scene.Build(false);
        Frames(1);
        Scene.player.DecreaseLife(3);
        Assert.Equal(7, Scene.player.life);
        // Each point of life lost adds a point of score: 10 − 3 leaves life at 7 and the score at
        // 3.
        Assert.Equal(3, Scene.gameController.gameScore);

        Scene.player.DecreaseLife(10);
        Assert.Equal("0", Scene.player.textLife.text);
        // The fatal hit takes life to 0 and not below. It adds no score, hides the player and ends
        // play.
        Assert.Equal(3, Scene.gameController.gameScore);
        Assert.False(Scene.player.gameObject.activeSelf);
        Assert.False(Scene.gameController.IsPlaying());
        Frames(25);
        // The death effect can still be found 25 frames later and is gone one frame after that.
        Assert.NotNull(GameObject.Find("DestroyEffect"));
        Frames(1);
        Assert.Null(GameObject.Find("DestroyEffect"));

        Scene.player.DecreaseLife(1);
        Assert.Equal(0, Scene.player.life);
        // Hits after death change neither life nor score.
        Assert.Equal(3, Scene.gameController.gameScore);
    }

    [Fact]
    public void TrailLeavesFadingTailsAndRestarts()
    {
        Scene.Build(false);
        Frames(8);
        // The first tail appears on the ninth frame, at the player's position.
        Assert.Empty(Tails());
        Frames(1);
        GameObject tail = Assert.Single(Tails());
        Assert.Equal(Scene.player.transform.position, tail.transform.position);
        Frames(1);
        Color color = Scene.player.script.color;
        color.a = 0.3f;
        // A frame later the tail's sprite has the player's color at alpha 0.3, and its scale has
        // shrunk from 0.99 by 0.02.
        Assert.Equal(color, tail.transform.GetChild(0).GetComponent<SpriteRenderer>().color);
        Assert.Equal(0.99f - 0.02f, tail.transform.localScale.x, 4);
        Frames(7);
        // A second tail appears eight frames after the first.
        Assert.Equal(2, Tails().Length);
        Frames(41);
        Assert.True(tail);
        Frames(1);
        // The first tail exists from frame 9 to frame 58 and is destroyed on frame 59, about one
        // second.
        Assert.False(tail);

        Scene.player.gameObject.SetActive(false);
        Frames(60);
        // While the player is inactive no new tails are made, and the existing ones run out.
        Assert.Empty(Tails());
        Scene.player.gameObject.SetActive(true);
        // Reactivating the player does not restart the trail, so StartTrail has to be called.
        Scene.player.GetComponent<PlayerTrail>().StartTrail();
        Frames(9);
        tail = Assert.Single(Tails());

        // A tail that starts once the player is gone takes the 0.8 fallback scale.
        Scene.player.gameObject.SetActive(false);
        Frames(1);
        Assert.Equal(0.8f - 0.02f, tail.transform.localScale.x, 4);
    }
}
