/*
 * Hides the premium button when the PlayerPrefs value Premium is 1; a missing key reads as 0 and
 * leaves the button as it is.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopControl : MonoBehaviour
{
    public Button premiumButton;

    private void OnEnable()
    {
        if (PlayerPrefs.GetInt("Premium") == 1)
        {
            premiumButton.gameObject.SetActive(false);
        }
    }


}
