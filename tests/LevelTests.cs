/*
 * Plays level mode through typed commands. Each level is opened from the menu, the figure jumps
 * once the start delay has passed, and simulated contacts decide a win or a loss. The tests check
 * the win and lose screens, the saved maxOpenedLevel that makes level buttons interactable, and
 * that the last level offers no next level.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Waits out the start delay, requests the jump, then lets 0.2 s of flight pass. This is why
    /// the won screen reports 0.2s of air time.
    /// </summary>
    private const string jump = "wait 3.5; call Game_LM ActivateJump true; wait 0.2";

    private string Open(int level) { return Play("call MenuManager GoToLevel " + level + "; wait 0.02"); }
    /// <summary>
    /// Reads the static main, so it refers to whichever level scene loaded last.
    /// </summary>
    private static Game_LM game { get { return Game_LM.main; } }

    [Fact]
    public void WonLevelOpensTheNextOneInTheLevelMenu()
    {
        string printed = Open(0);
        Assert.Contains("text task-text-level0: Land on red plate with your feets. You can not touch the ground.", printed);
        Assert.Contains("anim taskAnimator: bannerTop", printed);
        printed = Play(jump + "; hit r_leg2 touch_plate");
        Assert.Contains("anim winScreenAnimator: statsTableAppear", printed);
        Assert.Contains("show winGroup", printed);
        Assert.Contains("show win-screen-nextlevel", printed);
        Assert.Contains("text airTimeCounter: 0.2s", printed);
        Assert.Contains("anim controllsAnimator: controllsHide", printed);
        Assert.Equal(1, PlayerPrefs.GetInt("maxOpenedLevel"));
        // Winning level 0 raises maxOpenedLevel from 0 to 1 and adds 2 coins.
        Assert.Equal(2, PlayerPrefs.GetInt("coins"));

        Assert.Contains("scene Level1 loaded", Play("call Game_LM NextLevel; wait 0.02"));
        Assert.Equal(1, game.levelID);
        Play("call Game_LM GotoMenu; call MenuManager ShowLevelMenu");
        Assert.True(Get<Button>("LevelButton1").interactable);
        Assert.False(Get<Button>("LevelButton2").interactable);
    }

    /// <summary>
    /// The rows for levels 3 to 5 differ only in their moves. On level 3 a head-on-ground landing
    /// loses without rotation and wins after it, while on level 5 the same moves still end in a
    /// loss.
    /// </summary>
    [Theory]
    [InlineData(0, "", "l_leg2", "touch_plate", Game.GameState.win)]
    [InlineData(0, "", "head", "touch_plate", Game.GameState.loose)]
    [InlineData(0, "", "l_leg2", "ground", Game.GameState.loose)]
    [InlineData(1, "", "r_leg2", "wall_left", Game.GameState.loose)]
    [InlineData(2, "", "l_leg1", "touch_plate", Game.GameState.win)]
    [InlineData(3, "", "head", "ground", Game.GameState.loose)]
    [InlineData(3, "call Game_LM GetRotation 1; wait 1.2; call Game_LM GetRotation 0; wait 0.4", "head", "ground", Game.GameState.win)]
    [InlineData(4, "call Game_LM GetRotation -1; wait 1.2; call Game_LM GetRotation 0", "l_leg2", "ground", Game.GameState.win)]
    [InlineData(5, "call Game_LM GetRotation 1; wait 1.2; call Game_LM GetRotation 0; wait 0.4", "head", "ground", Game.GameState.loose)]
    public void FirstDecidingContactWinsOnlyWhenTheTaskIsMet(int level, string moves, string part, string other, Game.GameState result)
    {
        Open(level);
        Play(jump + "; " + moves + "; hit " + part + " spine; wait 0.02");
        // A contact with the figure's own spine does not decide the round.
        Assert.Equal(Game.GameState.normal, game.gameState);
        // The extra l_leg2 hit checks that the first deciding contact stands. For example, after
        // head on touch_plate loses, a leg on the plate does not turn the round into a win.
        Play("hit " + part + " " + other + "; hit l_leg2 " + other);
        Assert.Equal(result, game.gameState);
        // A loss leaves maxOpenedLevel at 0. A win stores level + 1, so winning level 4 stores 5.
        Assert.Equal(result == Game.GameState.win ? level + 1 : 0, PlayerPrefs.GetInt("maxOpenedLevel"));
    }

    [Fact]
    public void LostLevelShowsTheLoseScreenWhoseButtonsRestartOrLeave()
    {
        Open(1);
        string printed = Play(jump + "; hit head ground");
        Assert.Contains("anim looseScreenAnimator: statsTableAppear", printed);
        Assert.Contains("show looseGroup", printed);
        // Only the lose group is shown; nothing of the win group is printed.
        Assert.DoesNotContain("winGroup", printed);
        Assert.Contains("scene Level1 loaded", Play("call Game_LM Restart; wait 0.02"));
        Assert.Equal(Game.GameState.normal, game.gameState);
        Assert.Contains("scene Menu loaded", Play("call Game_LM GotoMenu"));
    }

    [Fact]
    public void LastLevelWonHasNoNextLevel()
    {
        Open(5);
        // Rotating for 1.6 s, rather than the 1.2 s of the losing level 5 row, lets the head
        // landing win.
        string printed = Play(jump + "; call Game_LM GetRotation 1; wait 1.6; call Game_LM GetRotation 0; wait 0.6; hit head ground");
        Assert.Contains("show winGroup", printed);
        // The next-level button is hidden because there is no level after 5.
        Assert.Contains("hide win-screen-nextlevel", printed);
        Assert.Equal(6, PlayerPrefs.GetInt("maxOpenedLevel"));
    }
}
