/*
 * Plays the game through Host.Run, the same path the console uses, then checks engine objects
 * directly. xUnit builds a new instance per test, so the constructor's Host.Start gives each test
 * a freshly built menu at time scale 1. Arena prefixes "click LoadLevel" to enter the arena, Run
 * keeps only the last status line, and the helpers read objects through Engine.Find, which returns
 * the newest object of a name or null.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class JobTests
{
    public JobTests() => Host.Start();

    static string Run(params string[] lines)
    {
        var status = "";
        foreach (var line in lines) status = Host.Run(line);
        return status;
    }
    static string Arena(params string[] lines) => Run(lines.Prepend("click LoadLevel").ToArray());
    /// <summary>
    /// Unlike Host.Find this returns null for a missing name, which lets Assert.Null confirm that
    /// an object was destroyed.
    /// </summary>
    static GameObject Find(string name) => Engine.Find(name);
    static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();
    static PigletScript Piglet => Get<PigletScript>("Piglet");
    static float Angle(string name) => Find(name).transform.rotation.eulerAngles.z;
    static string Position(string name) => Find(name).transform.position.ToString();
    static bool Playing(string name) => Get<AudioSource>(name).isPlaying;

    [Fact]
    public void MenuPanelsOpenAndClose()
    {
        Run("click ShowInstructions true", "click ShowLevels true");
        Assert.True(Find("Instructions").activeSelf && Find("Levels").activeSelf);
        Run("click ShowInstructions false", "click ShowLevels false");
        Assert.False(Find("Instructions").activeSelf || Find("Levels").activeSelf);
    }

    [Fact]
    public void LevelStartsFixedOrByName()
    {
        // Start returns to the menu so LoadLevel can be tried again with the scene name as its one
        // argument.
        Assert.StartsWith("Piglet Arena:", Run("click LoadLevel"));
        Host.Start();
        Assert.StartsWith("Piglet Arena:", Run("click LoadLevel Piglet Arena"));
    }

    [Fact]
    public void QuitEndsTheProgram()
    {
        Engine.quit = false;
        Run("click QuitGame");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Pointer pixels map to world units around (400, 300) at 60 pixels a unit: (220, 240) is (-3,
    /// -1), the offset (2, 2) from the cannon at (-5, -3), a 45 degree aim; the other rows show
    /// aims held between 0 and 50.
    /// </summary>
    [Theory]
    [InlineData(220, 240, 45)]
    [InlineData(220, 60, 0)]
    [InlineData(160, 206, 50)]
    [InlineData(40, 140, 50)]
    public void CannonAimsBetweenFlatAndFifty(float x, float y, float angle)
    {
        Arena($"mouse {x} {y}");
        Assert.Equal(angle, Angle("Cannon"), 2);
    }

    [Fact]
    public void CannonHoldsStillOnceShotOrPaused()
    {
        Arena("mouse 220 240", "tap", "mouse 220 60");
        Assert.Equal(45, Angle("Cannon"), 2);
        Run("click ReloadScene", "mouse 220 240", "key Escape", "mouse 220 60");
        Assert.Equal(45, Angle("Cannon"), 2);
    }

    [Fact]
    public void TapFiresTowardThePointer()
    {
        Arena("mouse 280 180", "tap");
        // (280, 180) is world (-2, -2), the offset (3, 1) from the cannon, and the expected
        // velocity (9, 3) is three times it.
        Assert.Equal("(9.00, 3.00)", Get<Rigidbody2D>("Piglet").velocity.ToString());
        Assert.True(Piglet.shot && Playing("Cannon"));
    }

    [Fact]
    public void LongPressPausedTapOrSecondTapFiresNothing()
    {
        // An 8-frame press fires nothing, and neither does a paused tap; after resuming, the x
        // speed 6 is three times the 2 of the (2, 2) aim.
        Arena("mouse 220 240", "press 0.125");
        Assert.False(Piglet.shot);
        Run("key Escape", "tap");
        Assert.False(Piglet.shot);
        Run("click OpenPauseMenu false", "tap", "wait 0.1", "tap");
        Assert.Equal(6, Get<Rigidbody2D>("Piglet").velocity.x, 3);
    }

    [Fact]
    public void PigletComesBackAfter100FramesOnceFallen()
    {
        Arena("mouse 220 240", "tap");
        // After the drop, 96 frames later the piglet is still out, and 102 frames later it is back
        // on the cannon and kinematic.
        Find("Piglet").transform.position = new Vector3(0, -30);
        Run("wait 1.6");
        Assert.True(Piglet.shot);
        Run("wait 0.1");
        Assert.False(Piglet.shot);
        Assert.True(Get<Rigidbody2D>("Piglet").isKinematic);
        Assert.Equal("(-5.00, -3.00, 0.00)", Position("Piglet"));
    }

    [Fact]
    public void CameraFollowsPastTheMiddleAndGoesBack()
    {
        // 72 frames after the tap the camera is past x 1 and on the piglet's x to one decimal
        // place; 3 s later it is back at its start.
        Arena("mouse 220 240", "tap", "wait 1.2");
        Assert.True(Find("MainCamera").transform.position.x > 1);
        Assert.Equal(Find("Piglet").transform.position.x, Find("MainCamera").transform.position.x, 1);
        Run("wait 3");
        Assert.Equal("(0.00, 0.00, -10.00)", Position("MainCamera"));
    }

    [Fact]
    public void PigletBreaksAPotOnce()
    {
        Arena();
        // Pot1 gets the collision twice before any frame runs, so a score of 100 shows the break
        // counts once; the pot is gone after the frame.
        Find("Pot1").SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = Find("Piglet") });
        Run("hit Piglet Pot1");
        Assert.Equal("100", Get<ScoreManager>("ScoreManager").scoreText.text);
        Assert.True(Playing("BrokenHunnyPot"));
        Assert.Null(Find("Pot1"));
    }

    [Fact]
    public void PotFallsUnlessHitByGroundOrPot()
    {
        Arena("hit Pot2 Ground", "hit Pot2 Pot3", "wait 0.5");
        Assert.Equal("(2.00, -3.00, 0.00)", Position("Pot2"));
        Run("hit Pot2 Winnie", "wait 0.5");
        Assert.True(Find("Pot2").transform.position.y < -3);
    }

    [Fact]
    public void WinnieEndsTheLevelOnce()
    {
        Arena("hit Piglet Pot1", "hit Piglet Winnie");
        Assert.True(Find("LevelEndMenu").activeSelf);
        // The end menu opens at once but its sound has not started; 0.2 s later it plays, and
        // resuming from the pause menu leaves the piglet paused.
        Assert.False(Playing("LevelEndMenu"));
        Run("hit Piglet Winnie", "click OpenPauseMenu false", "wait 0.2");
        var score = Get<ScoreManager>("ScoreManager");
        Assert.Equal("1/3 1100", score.potEndText.text + " " + score.scoreEndText.text);
        Assert.True(Playing("LevelEndMenu") && Piglet.paused);
    }

    [Fact]
    public void CharacterSaysOuchOnlyToThePiglet()
    {
        Arena("hit Winnie Ground");
        Assert.False(Playing("Winnie"));
        Run("hit Winnie Piglet");
        Assert.True(Playing("Winnie"));
    }

    [Fact]
    public void EscapePausesAndResumeRunsAgain()
    {
        // A time scale of 0.001 makes each later frame advance game time by a thousandth of 1/60
        // s.
        Arena("key Escape");
        Assert.True(Find("PauseMenu").activeSelf && Piglet.paused && Time.timeScale == 0.001f);
        Run("click OpenPauseMenu false");
        Assert.False(Find("PauseMenu").activeSelf || Piglet.paused || Time.timeScale != 1);
    }

    [Fact]
    public void PauseMenuRestartsLoadsAndExits()
    {
        Arena("hit Piglet Pot1", "key Escape", "click ReloadScene");
        Assert.Equal("0", Get<ScoreManager>("ScoreManager").scoreText.text);
        Assert.Equal(1, Time.timeScale);
        Assert.StartsWith("Menu:", Run("click LoadScene Menu"));
        Assert.StartsWith("Menu:", Arena("click ExitToMenu"));
    }

    [Fact]
    public void SpinnerTurnsAndSendsANearPigletBackOnce()
    {
        Arena("mouse 220 240", "tap", "wait 0.2", "near Piglet Spinner");
        var turned = Angle("Spinner");
        Run("wait 0.2", "near Piglet Spinner", "wait 1.5");
        // Between the two angle readings run 12 + 1 + 90 = 103 frames, so the expected turn is 5
        // degrees a frame.
        Assert.Equal((turned + 5 * 103) % 360, Angle("Spinner"), 2);
        Assert.True(Piglet.shot);
        Run("wait 0.3");
        Assert.False(Piglet.shot);
        Run("tap", "wait 0.3");
        Assert.True(Piglet.shot);
    }

    [Fact]
    public void SpinnerLeavesAFarPigletAlone()
    {
        Arena("mouse 220 540", "near Piglet Spinner", "tap", "wait 2.1");
        Assert.True(Piglet.shot);
    }

    [Fact]
    public void OwlHangsBombsInTurnAndDropsThem()
    {
        Arena();
        Assert.Null(Find("BlackBomb"));
        // Each ResetBomb must add exactly one bomb of the listed kind, hanging at y 2.2 for black
        // and 2.8 for white; Position reads the newest.
        foreach (var (bomb, y) in new[] { ("BlackBomb", 2.2f), ("WhiteBomb", 2.8f), ("BlackBomb", 2.2f), ("BlackBomb", 2.2f), ("WhiteBomb", 2.8f) })
        {
            var count = Engine.objects.Count(o => o.name == bomb);
            Run("anim Owl ResetBomb");
            Assert.Equal(count + 1, Engine.objects.Count(o => o.name == bomb));
            Assert.Equal(new Vector3(2, y).ToString(), Position(bomb));
        }
        Run("anim Owl DropBomb", "wait 0.5");
        Assert.False(Find("Wing").activeSelf);
        Assert.True(Find("WhiteBomb").transform.position.y < 2.5f);
    }

    [Fact]
    public void BlackBombGoesOffOnAnythingButFlying()
    {
        // A hit from the Flying-tagged owl leaves the effector off; after a ground hit and 6 more
        // frames it is on at 100 with the bomb held still and a sound on an object of the default
        // name GameObject, and 6 frames later the bomb is gone.
        Arena("anim Owl ResetBomb", "anim Owl DropBomb", "hit BlackBomb Owl");
        var effector = Get<PointEffector2D>("BlackBomb");
        Assert.False(effector.enabled);
        Run("hit BlackBomb Ground");
        var stopped = Position("BlackBomb");
        Run("wait 0.1");
        Assert.True(effector.enabled && effector.forceMagnitude == 100 && Playing("GameObject"));
        Assert.Equal(stopped, Position("BlackBomb"));
        Run("wait 0.1");
        Assert.Null(Find("BlackBomb"));
    }

    [Fact]
    public void WhiteBombPullsThenPushesThenGoes()
    {
        Arena("anim Owl ResetBomb", "anim Owl ResetBomb", "hit WhiteBomb Owl");
        var effector = Get<PointEffector2D>("WhiteBomb");
        Assert.False(effector.enabled);
        Run("hit WhiteBomb Ground", "wait 0.1");
        // The white bomb first pulls at -200 with both axes frozen, then pushes at 500 before the
        // sound object exists, and is gone 9 frames later.
        Assert.True(effector.enabled && effector.forceMagnitude == -200);
        Assert.Equal(RigidbodyConstraints2D.FreezePosition, Get<Rigidbody2D>("WhiteBomb").constraints);
        Run("wait 0.1");
        Assert.Equal(500, effector.forceMagnitude);
        Assert.Null(Find("GameObject"));
        Run("wait 0.15");
        Assert.Null(Find("WhiteBomb"));
        Assert.True(Playing("GameObject"));
    }
}
