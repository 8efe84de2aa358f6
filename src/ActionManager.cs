using System.Collections.Generic;

/// <summary>
/// Picks the pin setter's next action from every ball rolled so far. A strike in frames 1 to 9 is a
/// single entry; the tenth frame gives up to three balls.
/// </summary>
public class ActionManager
{
	public enum Action { Tidy, Reset, EndTurn, EndGame }

	public static Action NextAction(List<int> rolls)
	{
		Action action = Action.Tidy;
		int frame = 1;
		// Which ball of the current frame the next roll is, from 1.
		int ball = 1;
		for (int i = 0; i < rolls.Count; i++)
		{
			if (frame < 10)
			{
				// A strike or a second ball ends the turn; a first ball below 10 leaves the rest
				// standing.
				if (ball == 1 && rolls[i] < 10)
				{
					action = Action.Tidy;
					ball = 2;
				}
				else
				{
					action = Action.EndTurn;
					frame++;
					ball = 1;
				}
			}
			else if (ball == 1)
			{
				// Tenth frame: a strike gets a fresh rack for the bonus balls.
				action = rolls[i] == 10 ? Action.Reset : Action.Tidy;
				ball = 2;
			}
			else if (ball == 2)
			{
				if (rolls[i - 1] == 10)
				{
					action = rolls[i] == 10 ? Action.Reset : Action.Tidy;
				}
				else
				{
					// A spare earns the third ball on a fresh rack; an open frame ends the game.
					action = rolls[i - 1] + rolls[i] == 10 ? Action.Reset : Action.EndGame;
				}
				ball = 3;
			}
			else
			{
				action = Action.EndGame;
			}
		}
		return action;
	}
}
