/*
 * Keeps infoBall and infoPins active only while this panel is, toggling both in OnEnable and
 * OnDisable.
 */
using UnityEngine;

public class PanelInfoUnloader : MonoBehaviour
{
    public GameObject infoBall;
    public GameObject infoPins;

    private void OnEnable()
    {
        infoBall.SetActive(true);
        infoPins.SetActive(true);
    }
    private void OnDisable()
    {
        infoBall.SetActive(false);
        infoPins.SetActive(false);
    }
}
