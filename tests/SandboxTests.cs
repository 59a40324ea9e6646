/*
 * Exercises sandbox rounds, with sandbox levels 3 and 4 saved as owned. The tests cover the start
 * countdown that frees the figure and allows the jump, the jump, group and stretch controls, and
 * flip counting with text and sound. They also cover air time and landing effects, hand grabbing,
 * position changes, end-of-round scoring with challenge and video rewards, the cannon and water,
 * pausing with W, and editor gizmos for start poses.
 */
using AppodealAds.Unity.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SandboxTests : GameTest
{
    /// <summary>
    /// Rotating at 1 for 1.2 s counts two backflips. The lost-round test shows that 0.9 s counts
    /// one.
    /// </summary>
    private const string jumpAndTwoBackflips = "wait 3.5; call Game ActivateJump true; call Game GetRotation 1; wait 1.2; call Game GetRotation 0; wait 0.4";

    /// <summary>
    /// Owning levels 3 and 4 lets Open load them without spending coins.
    /// </summary>
    public SandboxTests() : base("int level3=1; int level4=1") { }

    /// <summary>
    /// BuySandboxLevel loads a free or owned level, so it serves to open one.
    /// </summary>
    private string Open(int level) { return Play("call MenuManager BuySandboxLevel " + level + "; wait 0.02"); }
    private static Game game { get { return Game.main; } }
    private static Rigidbody2D Body(string part) { return Get<Rigidbody2D>(part); }

    [Fact]
    public void RoundStartsWithChallengeBannerThenFreesPartsAndAllowsTheJumpOnTime()
    {
        string printed = Open(0);
        Assert.Contains("text taskText: Do 0/2 backflips!", printed);
        Assert.Contains("anim taskAnimator: bannerTop", printed);
        Assert.Contains("text coinsText: 0 $", printed);
        // Open's 0.02 s plus 2.9 s gives 2.92 s, and the parts are still held kinematic.
        Play("wait 2.9");
        Assert.True(Body("root_spine").isKinematic);
        Play("wait 0.2");
        // By 3.12 s the root is free while jump_bone stays kinematic and the jump is not yet
        // allowed. The jump is allowed at 3.62 s, and the start-jump hint hides by 5.62 s when no
        // jump was made.
        Assert.False(Body("root_spine").isKinematic);
        Assert.True(Body("jump_bone").isKinematic);
        Assert.False(game.jumpAllowed);
        Play("wait 0.5");
        Assert.True(game.jumpAllowed);
        Assert.Contains("hide start-jump", Play("wait 2"));
    }

    [Fact]
    public void EarlyJumpWaitsForItsTimeWithHalfTheBudget()
    {
        Open(0);
        // A jump requested at 1.02 s is not activated yet, and maxJump drops to 0.75.
        Play("wait 1; call Game ActivateJump true");
        Assert.False(game.jumpActivated);
        Assert.Equal(0.75f, game.maxJump);
        // The queued jump fires by 3.62 s with the flip sound at pitch 0.50. Its joints switch off
        // within the next 0.8 s, and the start-jump hint is not hidden later.
        Assert.Contains("sound flip (volume 1.00, pitch 0.50)", Play("wait 2.6"));
        Assert.True(game.jumpJoints[0].enabled);
        Play("wait 0.8");
        Assert.False(game.jumpJoints[0].enabled);
        Assert.DoesNotContain("hide start-jump", Play("wait 2"));
    }

    [Fact]
    public void GroupAndStretchWorkOnceTheJumpIsAllowed()
    {
        Open(0);
        // Before the jump is allowed, Group and Strech leave the joints off.
        Play("call Game Group true; call Game Strech true");
        Assert.False(game.groupJoints[0].enabled);
        Play("wait 3.6; call Game Group true; call Game Strech true");
        Assert.True(game.groupJoints[1].enabled);
        Assert.Equal(2.5f, game.groupJoints[1].frequency);
        Assert.True(game.stretchJoints[0].enabled);
        // In the air, Group false turns the group joints off again while Strech sets the stretch
        // frequency to 15.
        Play("call Game ActivateJump true; wait 0.2; call Game Group false; call Game Strech true");
        Assert.False(game.groupJoints[0].enabled);
        Assert.Equal(15f, game.stretchJoints[0].frequency);
    }

    [Fact]
    public void RotationInTheAirCountsFlipsWithTextAndSound()
    {
        Open(0);
        string printed = Play(jumpAndTwoBackflips);
        Assert.Equal(2, game.jumpStats.backflips);
        Assert.Contains("text textMessage(Clone): 2 x BACKFLIP!", printed);
        // For two flips the sound plays at volume 0.57 and pitch 0.83, unlike the 1.00 and 0.50 of
        // the jump itself.
        Assert.Contains("sound flip (volume 0.57, pitch 0.83)", printed);
        // Rotating at -1 for 2.4 s, twice the time that gave two backflips, counts a single
        // frontflip.
        printed = Play("call Game GetRotation -1; wait 2.4; call Game GetRotation 0; wait 0.4");
        Assert.Contains("text textMessage(Clone): 1 x FRONTFLIP!!", printed);
    }

    [Fact]
    public void FallCountsAirTimeWithWindAndAHardLandingShakesTheCamera()
    {
        Open(0);
        Play("wait 3.5; call Game ActivateJump true; wait 1.5");
        // After 1.5 s of flight the air time lies between 1.3 and 1.6 s. The wind audio is
        // audible, and the camera stays within -1 to 4 units of the body vertically.
        Assert.InRange(game.jumpStats.airTime, 1.3f, 1.6f);
        Assert.True(game.GetComponent<AudioSource>().volume > 0f);
        Assert.InRange(Camera.main.transform.position.y - Body("root_spine").transform.position.y, -1f, 4f);
        string printed = Play("hit root_spine ground; wait 0.2");
        Assert.Contains("anim Main Camera: camera_on_pain", printed);
        Assert.Contains("sound ouch", printed);
        float airTime = game.jumpStats.airTime;
        Play("wait 0.5");
        // Air time is frozen once the body lands.
        Assert.Equal(airTime, game.jumpStats.airTime);
    }

    [Theory]
    [InlineData("call Game Grab false")]
    [InlineData("break r_arm2")]
    public void HandsGrabTheBarByThemselvesAndLetGo(string release)
    {
        Open(4);
        Play("wait 0.2");
        Assert.True(game.isGrabbing);
        Assert.All(game.grabs, anchor => Assert.Equal("bar", anchor.transform.parent.name));
        // The second anchor sits at the bar's local origin.
        Assert.Equal(Vector3.zero.ToString(), game.grabs[1].transform.localPosition.ToString());
        Play(release);
        Assert.False(game.isGrabbing);
        Assert.Empty(game.grabs);
        // The second grab joint no longer refers to a live object.
        Assert.False(game.grabersJoints[1]);
    }

    [Fact]
    public void ChangingPositionMovesToTheNextPoseAndRestartsTheCountdown()
    {
        Open(0);
        // Changing to position 1 at 1.02 s moves the figure to (0.5, 0.3) and restarts the
        // countdown. At 3.52 s the spine is still kinematic, but it is freed 3.1 s after the
        // change.
        Play("wait 1; call Game PutOffAllowJump 1");
        Assert.Equal(1, PositionManager.main.positionID);
        Assert.Equal("(0.50, 0.30, 0.00)", GameObject.Find("stickman").transform.position.ToString());
        Play("wait 2.5");
        Assert.True(Body("spine").isKinematic);
        Play("wait 0.6; call Game PutOffAllowJump 1");
        // A second change request once the figure is free leaves positionID at 1.
        Assert.False(Body("spine").isKinematic);
        Assert.Equal(1, PositionManager.main.positionID);
    }

    [Fact]
    public void DecidedRoundEndsWithScoreCoinsStatsAndTheChallengeReward()
    {
        Open(0);
        // EndGame before the round is decided shows no stats.
        Assert.DoesNotContain("statsTableAppear", Play("call Game EndGame"));
        Play(jumpAndTwoBackflips + "; hit l_leg2 touch_plate; call Game GotoMenu");
        Assert.Equal(Game.GameState.win, game.gameState);
        string printed = Play("call Game EndGame");
        // The score is 50 plus the air time times ten, truncated, so 1.93 s of air gives 69. The
        // HUD coin text equals that score.
        int score = 50 + (int)(game.jumpStats.airTime * 10);
        Assert.Contains("text backflipsCounter: x2", printed);
        Assert.Contains("text scoreCounter: Score  " + score, printed);
        Assert.Contains("text coinsText: " + score + " $", printed);
        Assert.Contains("text taskText: Do 2/2 backflips!", printed);
        // Ending the round opens an interstitial.
        Assert.Contains("log Interstitial opened", printed);
        Appodeal.show(2, "video");

        printed = Play("wait 2.6");
        Assert.Contains("anim taskAnimator: completeChallengeText", printed);
        Assert.Contains("text taskText: Spend 0/3 seconds in air in one jump!", printed);
        // The total is the round score, plus 100 for the finished video, plus 50 for completing
        // the challenge. challengeID then moves to 1, whose task asks for 3 seconds in the air.
        Assert.Equal(score + 100 + 50, PlayerPrefs.GetInt("coins"));
        Assert.Equal(1, PlayerPrefs.GetInt("challengeID"));
        Assert.Contains("scene SandboxLevel0 loaded", Play("call Game Restart"));
    }

    [Fact]
    public void LostRoundKeepsTotalProgressAndLetsThePlayerLeave()
    {
        Open(0);
        // A 0.9 s rotation counts one backflip. The loss still saves that progress toward the
        // two-backflip task.
        Play("wait 3.5; call Game ActivateJump true; call Game GetRotation 1; wait 0.9; call Game GetRotation 0; wait 0.4; hit head ground");
        Assert.Equal(Game.GameState.loose, game.gameState);
        Assert.Contains("text taskText: Do 1/2 backflips!", Play("call Game EndGame"));
        Assert.Equal(1, PlayerPrefs.GetInt("challengeProgress"));
        Assert.Contains("scene Menu loaded", Play("call Game GotoMenu"));
    }

    [Fact]
    public void CannonFiresOnceOnTheJumpAndWaterSplashesForTheBody()
    {
        Open(3);
        string printed = Play("wait 3.5; call Game ActivateJump true; wait 0.02");
        Assert.Contains("sound shot", printed);
        Assert.Contains("show explosion", printed);
        // The shot throws the body to the left faster than 50 units per second. Calling Fire again
        // makes no sound, and the explosion hides within 2 s.
        Assert.True(Body("root_spine").velocity.x < -50f);
        Assert.DoesNotContain("sound shot", Play("call Cannon Fire"));
        Assert.Contains("hide explosion", Play("wait 2"));
        Assert.Contains("sound water_splash", Play("enter root_spine Water"));
        // Only root_spine entering the water plays the splash, not other parts.
        Assert.DoesNotContain("sound", Play("enter head Water"));
    }

    [Fact]
    public void WPausesAndResumesTheGame()
    {
        Open(0);
        Play("key W; wait 5");
        // Even after 5 s the game stays paused with the spine held kinematic. The second W
        // restores time scale 1, and the spine is free 3.1 s later.
        Assert.Equal(0f, Time.timeScale);
        Assert.True(Body("spine").isKinematic);
        Play("key W; wait 3.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Body("spine").isKinematic);
    }

    [Fact]
    public void SelectedFigureDrawsItsStartPoses()
    {
        Open(0);
        string printed = Play("select stickman");
        Assert.Contains("gizmo green sphere (0.00, 0.00, 0.00) radius 0.3", printed);
        Assert.Contains("gizmo red line (0.00, 0.00, 0.00) to (0.00, -1.20, 0.00)", printed);
        Assert.Contains("gizmo grey sphere (0.50, 0.30, 0.00) radius 0.3", printed);
    }
}
