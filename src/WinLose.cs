/*
 * Builds the end-of-game screen each time it is enabled. It adds player one's score to the saved
 * total, fills one or two scoreboard rows from PlayerOne and PlayerTwo, and clears the rows again
 * on disable. In two-player and CPU games the higher scorer goes on row one, and LocalStats counts
 * a win or loss from player one's side. Roll lists pass through FormatRolls, which gives one
 * character per scoreboard box, so each roll text array needs at least as many entries as that
 * string has characters.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WinLose : MonoBehaviour
{
    public Button backButton;
    public Button homeButton;
    public GameObject thophy;
    public Image crashBall;
    public Image youWin;
    public Image youLose;
    public Sprite orangeButtonSprite;
    public Sprite grayButtonSprite;
    public Text playerOneName;
    public Text playerTwoName;
    public Text[] rollTextsPlayerOne;
    public Text[] frameTextsPlayerOne;
    public Text[] rollTextsPlayerTwo;
    public Text[] frameTextsPlayerTwo;
    
    public PlayerOne playerOne;
    public PlayerTwo playerTwo;
    public GameObject scoreboardTwo;

    private void Start()
    {
    }

    /// <summary>
    /// Reset first, so a tie leaves the win and lose images hidden and single player leaves the
    /// second board hidden.
    /// </summary>
    private void OnEnable()
    {
        youWin.gameObject.SetActive(false);
        youLose.gameObject.SetActive(false);
        scoreboardTwo.SetActive(false);

        playerOneName.text = string.Empty;
        playerTwoName.text = string.Empty;

        // This runs on every enable, so the total grows by player one's score each time the panel
        // is shown. int.Parse throws FormatException if the score string is not a whole number.
        PlayersManager.TOTAL_SCORE += int.Parse(PlayerOne.playerOneScore);
        PlayerPrefs.SetInt("TotalScore", PlayersManager.TOTAL_SCORE);


        if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_ONE_PLAYER) //single player
        {
            playerOneName.text = PlayerOne.playerName;
            FillRollsOne(playerOne.GetPlayerOneRolls());
            FillFramesOne(playerOne.GetPlayerOneFrames());
        }
        else  // 2 players  or  vs CPU
        {
            scoreboardTwo.SetActive(true);

            // A tie fails both this test and the next one and falls through to the last branch.
            bool playerOneWin = int.Parse(PlayerOne.playerOneScore) > int.Parse(PlayerTwo.playerTwoScore);
            
            if(playerOneWin)
            {
                LocalStats.WIN += 1;

                playerOneName.text = PlayerOne.playerName;
                if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
                {
                    playerTwoName.text = "CPU";
                }
                else
                {
                    playerTwoName.text = PlayerTwo.playerName;
                }
                FillRollsOne(playerOne.GetPlayerOneRolls());
                FillFramesOne(playerOne.GetPlayerOneFrames());

                FillRollsTwo(playerTwo.GetPlayerTwoRolls());
                FillFramesTwo(playerTwo.GetPlayerTwoFrames());

                youWin.gameObject.SetActive(true);
                youLose.gameObject.SetActive(true);
                thophy.SetActive(true);
                crashBall.gameObject.SetActive(true);
            }
            else if(int.Parse(PlayerOne.playerOneScore) < int.Parse(PlayerTwo.playerTwoScore))
            {
                LocalStats.LOSE += 1;

                // Player one lost, so the opponent's name and rows go on row one and player one's
                // go on row two.
                playerTwoName.text = PlayerOne.playerName;
                if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
                {
                    playerOneName.text = "CPU";
                }
                else
                {
                    playerOneName.text = PlayerTwo.playerName;
                }

                FillRollsOne(playerTwo.GetPlayerTwoRolls());
                FillFramesOne(playerTwo.GetPlayerTwoFrames());

                FillRollsTwo(playerOne.GetPlayerOneRolls());
                FillFramesTwo(playerOne.GetPlayerOneFrames());

                youWin.gameObject.SetActive(true);
                youLose.gameObject.SetActive(true);
                thophy.SetActive(true);
                crashBall.gameObject.SetActive(true);
            }
            else
            {
                // On a tie no win or loss is counted, the trophy and crash ball stay hidden, and
                // player one keeps row one.
                Debug.Log("EVEN SCORE");
                thophy.SetActive(false);
                crashBall.gameObject.SetActive(false);

                playerOneName.text = PlayerOne.playerName;

                if (PlayersManager.CURRENT_GAME_MODE == PlayersManager.GAME_TYPE_VS_CPU)
                {
                    playerTwoName.text = "CPU";
                }
                else
                {
                    playerTwoName.text = PlayerTwo.playerName;
                }

                FillRollsOne(playerOne.GetPlayerOneRolls());
                FillFramesOne(playerOne.GetPlayerOneFrames());

                FillRollsTwo(playerTwo.GetPlayerTwoRolls());
                FillFramesTwo(playerTwo.GetPlayerTwoFrames());
            }
        }
        
    }

    private void OnDisable()
    {
        ClearScoreboards();
    }


    /// <summary>
    /// Clears every text so rolls from a previous game do not linger into the next showing.
    /// </summary>
    public void ClearScoreboards()
    {
        for (int i = 0; i < rollTextsPlayerOne.Length; i++)
        {
            rollTextsPlayerOne[i].text = null;
        }

        for (int i = 0; i < frameTextsPlayerOne.Length; i++)
        {
            frameTextsPlayerOne[i].text = null;
        }

        for (int i = 0; i < rollTextsPlayerTwo.Length; i++)
        {
            rollTextsPlayerTwo[i].text = null;
        }

        for (int i = 0; i < frameTextsPlayerTwo.Length; i++)
        {
            frameTextsPlayerTwo[i].text = null;
        }

    }

    /// <summary>
    /// Character i of the formatted string goes into text i, so a strike in frames one to nine
    /// fills two texts: X and -.
    /// </summary>
    public void FillRollsOne(List<int> rolls)
    {
        string formattedRolls = FormatRolls(rolls);

        for (int i = 0; i < formattedRolls.Length; i++)
        {
            rollTextsPlayerOne[i].text = formattedRolls[i].ToString();
        }
    }

    /// <summary>
    /// Frame value i goes into text i; more frames than texts throws IndexOutOfRangeException.
    /// </summary>
    public void FillFramesOne(List<int> frames)
    {
        for (int i = 0; i < frames.Count; i++)
        {
            frameTextsPlayerOne[i].text = frames[i].ToString();
        }
    }

    public void FillRollsTwo(List<int> rolls)
    {
        string formattedRolls = FormatRolls(rolls);

        for (int i = 0; i < formattedRolls.Length; i++)
        {
            rollTextsPlayerTwo[i].text = formattedRolls[i].ToString();
        }
    }

    public void FillFramesTwo(List<int> frames)
    {
        for (int i = 0; i < frames.Count; i++)
        {
            frameTextsPlayerTwo[i].text = frames[i].ToString();
        }
    }


    /// <summary>
    /// n is the 1-based box the roll fills: odd for a frame's first box in frames one to nine, and
    /// 19 to 21 in the tenth. An X- strike fills both boxes, so the next roll starts a new frame.
    /// Checks run in order and the first match wins. Example: rolls 10, 7, 3, 9, 0 give X- (n 1), 7
    /// (n 3), / because 7+3=10 at n 4, 9 (n 5) and 0, for X-7/90.
    /// </summary>
    public static string FormatRolls(List<int> rolls)
    {
        string formattedRolls = string.Empty;

        for(int i = 0; i < rolls.Count; i++)
        {
            // n = current roll position
            int n = formattedRolls.Length + 1;
           

            if (rolls[i] == 0)
            {
                formattedRolls += "0";
            }
            else if (n % 2 == 0 && rolls[i-1] + rolls[i] == 10)
            {
                formattedRolls += "/";
            }
            else if (n == 21 && rolls[i] == 10 && rolls[i-1] != 0)
            {
                formattedRolls += "X";
            }
            else if (n == 21 && rolls[i-2] == 10 && rolls[i-1] != 10 && rolls[i-1] + rolls[i] == 10)
            {
                formattedRolls += "/";
            }
            else if (n >= 19 && rolls[i] == 10)
            {
                formattedRolls += "X";
            }            
            else if(rolls[i] == 10)
            {
                formattedRolls += "X-";
            }
            else
            {
                formattedRolls += rolls[i].ToString();
            }

        }


        return formattedRolls;
    }

}
