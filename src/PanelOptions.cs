/*
 * When the panel opens, syncs the two option toggles with UIManager's stored flags, where 1 means
 * on and any other value means off. It also shows the banner ad while the panel is active.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelOptions : MonoBehaviour
{
    public Toggle accelerometer;
    public Toggle autoScrollOn;

    private void OnEnable()
    {
        // Get Atuto Scroll
        if (UIManager.autoScrollOn == 1)
        {
            autoScrollOn.isOn = true;
        }
        else
        {
            autoScrollOn.isOn = false;
        }

        // Get accelerometer
        if (UIManager.accelerometer == 1)
        {
            accelerometer.isOn = true;
        }
        else
        {
            accelerometer.isOn = false;
        }

        GameManager.instance.GetAdMob().ShowBannerAd();
    }

    private void OnDisable()
    {
        GameManager.instance.GetAdMob().HideBannerAd();
    }
}
