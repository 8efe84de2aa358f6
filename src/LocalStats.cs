/*
 * Holds the strike, spare, gutter, win and loss counters as static fields, shows them in text
 * fields each time the object is enabled, and saves them under the PlayerPrefs keys that
 * GameManager.LoadSettings reads back.
 */
using UnityEngine;
using UnityEngine.UI;

public class LocalStats : MonoBehaviour
{
    public Text strikeText;
    public Text spareText;
    public Text gutterText;
    public Text winText;
    public Text loseText;

    public static int STRIKES;
    public static int SPARES;
    public static int GUTERS;
    public static int WIN;
    public static int LOSE;

    void OnEnable()
    {
        // Refreshed on every enable, so reopening the panel shows the current counts.
        strikeText.text = STRIKES.ToString();
        spareText.text = SPARES.ToString();
        gutterText.text = GUTERS.ToString();
        winText.text = WIN.ToString();
        loseText.text = LOSE.ToString();
    }

    public static void SaveLocalStats()
    {
        PlayerPrefs.SetInt("Strike", STRIKES);
        PlayerPrefs.SetInt("Spare", SPARES);
        PlayerPrefs.SetInt("Gutter", GUTERS);
        PlayerPrefs.SetInt("Win", WIN);
        PlayerPrefs.SetInt("Lose", LOSE);

        PlayerPrefs.Save();
    }
}
