/*
 * Starts each test on the menu with 1234 saved coins and sandbox level 3 saved as owned. It checks
 * the coin label, the helper objects that survive a return to the menu, the sandbox lock and buy
 * flow, level unlocking, language switching and the swinging menu figure.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// The GameTest constructor turns each "; " into a newline, so this writes two prefs lines.
    /// </summary>
    public MenuTests() : base("int coins=1234; int level3=1") { }

    [Fact]
    public void MenuShowsBalanceAndMakesItsHelpersOnce()
    {
        // The balance of 1234 is shown with a dot as the thousands separator.
        Assert.Equal("1.234 $", Get<Text>("coins").text);
        GameObject translator = GameObject.Find("Translator");
        Play("call MenuManager BuySandboxLevel 0; wait 0.1; hit head ground; call Game EndGame; wait 0.1; call Game GotoMenu");
        string printed = Play("wait 0.1");
        // After a sandbox round and a return to the menu, the same Translator object is found and
        // no banner is loaded again.
        Assert.Same(translator, GameObject.Find("Translator"));
        Assert.DoesNotContain("Banner loaded", printed);
        Assert.Equal("1.234 $", Get<Text>("coins").text);
    }

    /// <summary>
    /// A sandbox button's second child is its lock, and an active lock means the level is not
    /// owned.
    /// </summary>
    private static bool Locked(int level) { return GameObject.Find("SandboxButton" + level).transform.GetChild(1).gameObject.activeSelf; }

    [Fact]
    public void SandboxMenuShowsLocksBuysWithEnoughCoinsAndOpensBoughtLevels()
    {
        Play("call MenuManager ShowSandboxMenu");
        Assert.False(Locked(0));
        // Level 0 is open without buying, and level 3 is open because of the saved level3=1.
        Assert.True(Locked(1));
        Assert.False(Locked(3));

        // Buying level 2 takes 600 coins (1234 to 634), saves level2=1 and hides its lock.
        Assert.Contains("sound buy", Play("call MenuManager BuySandboxLevel 2"));
        Assert.Equal("634 $", Get<Text>("coins").text);
        Assert.False(Locked(2));
        Assert.Equal(1, PlayerPrefs.GetInt("level2"));

        // With 634 coins the purchase of level 4 changes nothing: the balance and the lock stay.
        Play("call MenuManager BuySandboxLevel 4");
        Assert.Equal(634, PlayerPrefs.GetInt("coins"));
        Assert.True(Locked(4));

        // For a level already owned, the same call loads the level instead of buying it.
        Assert.Contains("scene SandboxLevel2 loaded", Play("call MenuManager BuySandboxLevel 2"));
    }

    [Fact]
    public void LevelMenuOpensLevelsUpToTheHighestWonAndBackButtonsCloseMenus()
    {
        Assert.Contains("anim MainMenu: hideSandbox", Play("call MenuManager ShowSandboxMenu; call MenuManager BackSandboxMenu"));
        // Levels up to the stored value become interactable, so 2 opens LevelButton2 but not
        // LevelButton3.
        PlayerPrefs.SetInt("maxOpenedLevel", 2);
        Play("call MenuManager ShowLevelMenu");
        Assert.True(Get<Button>("LevelButton2").interactable);
        Assert.False(Get<Button>("LevelButton3").interactable);
        Assert.Contains("anim MainMenu: hideShowLevels", Play("call MenuManager BackFromLevelMenu"));

        string printed = Play("call MenuManager GoToLevel 2");
        Assert.Contains("scene Level2 loaded", printed);
        Assert.Contains("text task-text-level2: Touch red plate with your legs!", printed);
    }

    [Fact]
    public void ChosenLanguageRelabelsAndIsKeptForTheNextStart()
    {
        Assert.Contains("text level-mode: РЕЖИМ УРОВНЕЙ", Play("call MenuManager UISetLanguage russian"));
        // The chosen language is saved, so the next start shows the Russian label.
        Restart();
        Assert.Equal("СВОБОДНЫЙ РЕЖИМ", Get<Text>("sandbox-mode").text);
        // An unknown language name relabels in English.
        Assert.Contains("text level-mode: LEVEL MODE", Play("call MenuManager UISetLanguage klingon"));
    }

    [Fact]
    public void MenuFigureSwingsAfterAPause()
    {
        Rigidbody2D body = Get<Rigidbody2D>("MenuStickman");
        Play("wait 2.1");
        // The figure stays still for the first 2.1 s, then has swung past -100 degrees by 3.3 s.
        Assert.Equal(0f, body.rotation);
        Play("wait 1.2");
        Assert.True(body.rotation < -100f);
    }
}
