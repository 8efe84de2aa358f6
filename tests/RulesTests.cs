/*
 * Checks the pin setter's decision from ActionManager.NextAction for whole lists of rolls, and
 * NaturalSortComparer ordering, with no scene. The assembly attribute turns off parallel test runs
 * for the whole project, which the scene tests need because they share the console, environment
 * variables and static game state.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game's rules that need no scene: the pin setter's actions and the natural string order.</summary>
public class RulesTests
{
    private static ActionManager.Action Next(params int[] rolls) => ActionManager.NextAction(new List<int>(rolls));

    [Fact]
    public void FramesOneToNine()
    {
        // A strike, or a second ball that completes the frame, ends the turn; a first ball that
        // leaves pins standing asks for Tidy.
        Assert.Equal(ActionManager.Action.EndTurn, Next(10));
        Assert.Equal(ActionManager.Action.Tidy, Next(7));
        Assert.Equal(ActionManager.Action.EndTurn, Next(7, 2));
        // A 0 followed by 10 is a spare, not a strike, so the turn still ends.
        Assert.Equal(ActionManager.Action.EndTurn, Next(0, 10));
        // The strike closed frame one, so 3 is the first ball of frame two and needs Tidy.
        Assert.Equal(ActionManager.Action.Tidy, Next(10, 3));
        Assert.Equal(ActionManager.Action.EndTurn, Next(10, 3, 4));
    }

    [Fact]
    public void TenthFrame()
    {
        int[] nine = Enumerable.Repeat(10, 9).ToArray();
        ActionManager.Action After(params int[] tenth) => ActionManager.NextAction(nine.Concat(tenth).ToList());
        // In the tenth frame, a strike or spare gets a full rack (Reset) for bonus balls, and the
        // game ends after three balls or after an open frame.
        Assert.Equal(ActionManager.Action.Reset, After(10));
        Assert.Equal(ActionManager.Action.Tidy, After(4));
        Assert.Equal(ActionManager.Action.Reset, After(10, 10));
        Assert.Equal(ActionManager.Action.Tidy, After(10, 6));
        Assert.Equal(ActionManager.Action.Reset, After(4, 6));
        Assert.Equal(ActionManager.Action.EndGame, After(4, 5));
        Assert.Equal(ActionManager.Action.EndGame, After(10, 10, 10));
        Assert.Equal(ActionManager.Action.EndGame, After(4, 6, 3));
        // Open frames before the tenth: the tenth starts after eighteen balls.
        Assert.Equal(ActionManager.Action.EndGame, ActionManager.NextAction(Enumerable.Repeat(1, 20).ToList()));
    }

    [Fact]
    public void NaturalSortOrder()
    {
        // Digits compare by numeric value, so a9 comes before a10, and a plain a comes first;
        // passing false reverses the whole order.
        var names = new List<string> { "a10", "a9", "b 1", "a 2", "a" };
        names.Sort(new NaturalSortComparer<string>());
        Assert.Equal(new[] { "a", "a 2", "a9", "a10", "b 1" }, names);
        names.Sort(new NaturalSortComparer<string>(false));
        Assert.Equal(new[] { "b 1", "a10", "a9", "a 2", "a" }, names);
    }
}
