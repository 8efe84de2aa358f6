/*
 * Each time the panel is enabled, moves the options, share and local-stats buttons to one height
 * raised by CalculateBannerHeight and shows the banner ad. Disabling the panel hides the banner
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelMode : MonoBehaviour
{
    public Button optionsButton;
    public Button shareButton;
    public Button localStatsButton;

    private float heigtRatio;
    private float y;

    private void Awake()
    {
        heigtRatio = Screen.height / 800f;
    }

    private void OnEnable()
    {
        // Example: a Screen.height of 1920 gives heigtRatio 2.4 and a base y of 42. At dpi 480 the
        // scale is 3, and 1920 ≤ 720×3, so 150 is added and y = 192.
        y = heigtRatio * 17.5f;
        y += CalculateBannerHeight();

        optionsButton.transform.position = new Vector3(optionsButton.transform.position.x, y, optionsButton.transform.position.z);
        shareButton.transform.position = new Vector3(shareButton.transform.position.x, y, shareButton.transform.position.z);
        localStatsButton.transform.position = new Vector3(localStatsButton.transform.position.x, y, localStatsButton.transform.position.z);

        GameManager.instance.GetAdMob().ShowBannerAd();
    }

    private void OnDisable()
    {
        GameManager.instance.GetAdMob().HideBannerAd();
    }

    /// <summary>
    /// The scale is dpi/160 rounded. Screen.dpi is 0 when unknown, and anything below 80 rounds to
    /// 0, so every branch then returns 0.
    /// </summary>
    private int CalculateBannerHeight()
    {
        if (Screen.height <= 400 * Mathf.RoundToInt(Screen.dpi / 160f))
        {
            return 32 * Mathf.RoundToInt(Screen.dpi / 160f);
        }
        else if (Screen.height <= 720 * Mathf.RoundToInt(Screen.dpi / 160f))
        {
            return 50 * Mathf.RoundToInt(Screen.dpi / 160f);
        }
        else
        {
            return 90 * Mathf.RoundToInt(Screen.dpi / 160f);
        }
    }


}
