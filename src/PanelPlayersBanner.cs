/*
 * Shows the banner ad while this panel is active and hides it when disabled.
 */
using UnityEngine;

public class PanelPlayersBanner : MonoBehaviour
{

    private void OnEnable()
    {
        GameManager.instance.GetAdMob().ShowBannerAd();
    }

    private void OnDisable()
    {
        GameManager.instance.GetAdMob().HideBannerAd();
    }
}
