/*
 * Tests scoring rules through the scene that Play launches. Frame scores come from PlayerOne.Bowl,
 * the roll marks must agree between Scoreboard and WinLose, and the pin scanner judges splits from
 * the standing pins written into AssemblyManager.upPins.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the games rest on: frame scores through Bowl, roll marks and split detection.</summary>
public class ScoringTests : Play
{
    /// <summary>
    /// Every call begins with SetPlayer, and the expected results below depend on rolls from an
    /// earlier call not carrying over.
    /// </summary>
    private static List<int> Frames(params int[] rolls)
    {
        PlayerOne player = UI.playerOne;
        player.SetPlayer("Ann");
        foreach (int pins in rolls) player.Bowl(pins);
        return player.GetPlayerOneFrames();
    }

    [Fact]
    public void FramesScoreStrikeAndSpareBonusesOnceTheyAreRolled()
    {
        // A frame gets no score until its bonus balls are rolled: after 10 and 3 there is none,
        // and after 4 more the frames are 10+3+4 = 17 and 17+7 = 24.
        Assert.Empty(Frames(10, 3));
        Assert.Equal(new[] { 17, 24 }, Frames(10, 3, 4));
        // The 6/4 spare takes the next ball as its bonus: 10+5 = 15, then 15+5+0 = 20.
        Assert.Equal(new[] { 15, 20 }, Frames(6, 4, 5, 0));
        // Twelve strikes make a perfect game, 30 a frame up to 300; 21 balls of 5 give 15 a frame,
        // 150 in all.
        Assert.Equal(new[] { 30, 60, 90, 120, 150, 180, 210, 240, 270, 300 }, Frames(Enumerable.Repeat(10, 12).ToArray()));
        Assert.Equal(150, Frames(Enumerable.Repeat(5, 21).ToArray()).Last());
        // After nine frames of 0, the tenth is 10+3+4 = 17; Skip(8) keeps frames 9 and 10.
        Assert.Equal(new[] { 0, 17 }, Frames(Enumerable.Repeat(0, 18).Concat(new[] { 10, 3, 4 }).ToArray()).Skip(8));
        // Twenty zeros complete the game, so a 21st ball doesn't add an eleventh frame.
        Assert.Equal(10, Frames(Enumerable.Repeat(0, 20).Concat(new[] { 10 }).ToArray()).Count);
    }

    [Fact]
    public void RollMarksPadStrikesBeforeTheTenthFrameOnly()
    {
        // Strikes in frames 1 to 9 are padded with '-' to fill the second box, but tenth-frame
        // strikes are not; a 10 on a frame's second ball is a spare '/'.
        var cases = new Dictionary<string, int[]>
        {
            ["X-7/0"] = new[] { 10, 7, 3, 0 },
            ["0/5"] = new[] { 0, 10, 5 },
            [string.Concat(Enumerable.Repeat("X-", 9)) + "XXX"] = Enumerable.Repeat(10, 12).ToArray(),
            [string.Concat(Enumerable.Repeat("00", 9)) + "0/X"] = Enumerable.Repeat(0, 19).Concat(new[] { 10, 10 }).ToArray(),
            [string.Concat(Enumerable.Repeat("00", 9)) + "X0/"] = Enumerable.Repeat(0, 18).Concat(new[] { 10, 0, 10 }).ToArray(),
        };
        foreach (KeyValuePair<string, int[]> c in cases)
        {
            Assert.Equal(c.Key, Scoreboard.FormatRolls(c.Value.ToList()));
            Assert.Equal(c.Key, WinLose.FormatRolls(c.Value.ToList()));
        }
    }

    [Fact]
    public void SplitsAreKnownByTheStandingPins()
    {
        PinScaner scaner = Engine.Components.OfType<PinScaner>().First();
        Transform[] pins = Enumerable.Range(1, 10).Select(i => (Transform)typeof(AssemblyManager).GetField("k" + i).GetValue(GameManager.instance.GetAssemblyManager())).ToArray();
        (int[] standing, bool split, int type)[] cases =
        {
            (new[] { 7, 10 }, true, 0),
            (new[] { 2, 7 }, true, 4),
            (new[] { 4, 6, 7, 10 }, true, 8),
            (new[] { 1, 2, 4 }, false, 8),
        };
        foreach ((int[] standing, bool split, int type) in cases)
        {
            // The first entries of upPins hold the standing pins, looked up as fields k1 to k10,
            // and the rest are null.
            for (int i = 0; i < 10; i++) AssemblyManager.upPins[i] = i < standing.Length ? pins[standing[i] - 1].gameObject : null;
            Assert.Equal(split, scaner.IsSpecialEvent());
            // For the non-split case the expected type is 8, the value left by the case before it.
            Assert.Equal(type, PinScaner.specialEventType);
        }
    }
}
