/*
 * Drives the game through Program's scene builders and key strings, then checks the values that
 * the components show. Each test loads the Menu scene, plays keys and reads state through
 * Program.gameManager, which points at the GameManager of the last Game scene built. The static
 * constructor registers the scene builders once, before any test runs.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// One class, so that the tests, which share the engine's static state, run one after another.
public class GameTests
{
    static GameManager Game => Program.gameManager;

    static GameTests() => Program.RegisterScenes();

    static void Start(string keys)
    {
        SceneManager.LoadScene("Menu");
        Program.Play(keys);
    }

    // Digit d is d short presses, then long ones.
    static string Keys(string code)
    {
        string keys = "";
        foreach (char digit in code)
        {
            // For example, 3 gives ...--, the same pattern as pressesFor3 in Program.
            keys += new string('.', digit - '0') + new string('-', '5' - digit);
        }
        return keys;
    }

    [Fact]
    public void PlayLoadsTheGameWithACodeAndAnEmptyBuffer()
    {
        Start("p");
        Assert.Matches("^[1-5]{3}$", Game.codeLabel.text);
        Assert.Equal(Game.currentCode, Game.codeLabel.text);
        Assert.Equal("", Game.bufferScreen.text);
    }

    [Fact]
    public void FivePressesTypeTheirDigitWhileTheSpaceImageLightsWhenHeld()
    {
        Start("p..--");
        Input.Press(KeyCode.Space);
        Program.Frames(10);
        Assert.Equal(Color.green, Game.imgSpace.color);
        Input.Release(KeyCode.Space);
        Program.Frames(1);
        Assert.Equal(Color.white, Game.imgSpace.color);
        Assert.Equal("2", Game.bufferScreen.text);
    }

    [Fact]
    public void TheShownCodeSavesThePlaneAndAWrongOneOnlyEmptiesTheBuffer()
    {
        Start("pwwwww");
        Assert.True(Game.plane1.transform.position.x > 2f);
        Program.Play(Keys(Game.currentCode));
        Assert.Equal("100", Game.scoreLabel.text);
        Assert.Equal(Game.startPoint1.position, Game.plane1.transform.position);

        // Chooses a code other than the shown one: 111, or 222 when 111 is shown.
        Program.Play(Keys(Game.currentCode == "111" ? "222" : "111"));
        Assert.Equal("", Game.bufferScreen.text);
        Assert.Equal("100", Game.scoreLabel.text);
    }

    [Fact]
    public void ThePlaneFliesToTheEndWhereTheScoreIsLostAndItStartsAgain()
    {
        Start("p");
        Program.Play(Keys(Game.currentCode) + new string('w', 19));
        Assert.InRange(Game.plane1.transform.position.x, 9f, 10f);
        Assert.Equal("100", Game.scoreLabel.text);
        Program.Play("ww");
        Assert.Equal("0", Game.scoreLabel.text);
        Assert.InRange(Game.plane1.transform.position.x, 0f, 1f);
    }

    [Fact]
    public void ThreeIdleSecondsDropPartialPressesAndTypedDigits()
    {
        // The ..--- types 2, and the two dots after it stay behind as partial presses.
        Start("p..---..ww");
        Assert.Equal("2", Game.bufferScreen.text);
        Assert.Equal(2, Game.lastPresses.Count);
        Program.Play("ww");
        Assert.Equal("", Game.bufferScreen.text);
        Assert.Empty(Game.lastPresses);
    }

    [Fact]
    public void APressAfterFiveUnmatchedOnesEvaluatesTheLastFive()
    {
        // The first five presses, -.-.-, match no digit; the last five dots are the code of 5.
        Start("p-.-.-.....");
        Assert.Equal("5", Game.bufferScreen.text);
    }

    [Fact]
    public void EscapeEndsTheStart()
    {
        // The second line must still be unread, since Main stops after the q of the first.
        StringReader input = new StringReader("pq\n.\n");
        Console.SetIn(input);
        Program.Main();
        Assert.Equal(".", input.ReadLine());
    }
}
