/*
 * Turns a release of the Escape key into the back or close action for the panel this component
 * sits on. The action is chosen by the GameObject's tag and routed to the UIManager reached
 * through GameManager.instance. Tags not listed here do nothing.
 */
using UnityEngine;

public class DismissDialog : MonoBehaviour
{
    private GameManager gManager;

    private void Start()
    {
        gManager = GameManager.instance;
    }

    /// <summary>
    /// Polled every frame, and gManager is cached in Start, which Unity runs before the first
    /// Update. GetKeyUp is true only on the frame of release, so one press triggers one action.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (gameObject.tag.Equals("PanelFlags"))
            {
                gManager.GetUIManager().BackFromPanelFlags();
            }
            else if(gameObject.tag.Equals("PanelPlayers"))
            {
                gManager.GetUIManager().BackFromPlayers();
            }
            else if (gameObject.tag.Equals("PanelInfo"))
            {
                gManager.GetUIManager().BackFromInfo();
            }
            else if (gameObject.tag.Equals("PanelShop"))
            {
                gManager.GetUIManager().BackFromShop();
            }
            else if (gameObject.tag.Equals("PanelEquipment"))
            {
                gManager.GetUIManager().BackFromEquipment();
            }
            else if (gameObject.tag.Equals("WinLose"))
            {
                gManager.GetUIManager().BackFromWinLose();
            }
            else if (gameObject.tag.Equals("PanelLocalStats"))
            {
                gManager.GetUIManager().BackFromLocalStats();
            }
            else if (gameObject.tag.Equals("PanelGame"))
            {
                // On the game panel Escape shows the buttons through the button animation instead
                // of leaving the panel.
                gManager.GetUIManager().GetButtonAnimation().ShowButtons();
            }
            else if (gameObject.tag.Equals("PanelMain") && !gManager.GetFirebase().panelNotification.activeSelf)
            {
                gManager.GetUIManager().Quit();
            }
            else if (gameObject.tag.Equals("PanelQuit"))
            {
                gManager.GetUIManager().QuitCanceled();
            }
            else if (gameObject.tag.Equals("PanelLeave"))
            {
                gManager.GetUIManager().CancelLeaveGame();
            }
            else if (gameObject.tag.Equals("PanelOptions"))
            {
                gManager.GetUIManager().BackFromOptions();
            }
            else if (gameObject.tag.Equals("PanelChooser"))
            {
                gManager.GetUIManager().BackFromChooser();
            }
        }
    }

}
