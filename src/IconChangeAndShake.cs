/*
 * Cycles a button's sprite through three icons, starting right away and repeating every 30
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconChangeAndShake : MonoBehaviour
{
	public Button equButton;

	public Sprite equIcon1;

	public Sprite equIcon2;

	public Sprite equIcon3;

	private int activeIcon = 1;

	private void Start()
	{
		InvokeRepeating("ChangeIcon", 0f, 30f);
	}

	public void ChangeIcon()
	{
		switch (activeIcon)
		{
		case 1:
			equButton.image.sprite = equIcon1;
			equButton.image.SetAllDirty();
			break;
		case 2:
			equButton.image.sprite = equIcon2;
			equButton.image.SetAllDirty();
			break;
		case 3:
			equButton.image.sprite = equIcon3;
			equButton.image.SetAllDirty();
			break;
		}
		// The cycle runs 1, 2, 3, then back to 1. After icon 3 is shown, activeIcon reaches 4 and
		// wraps to 1.
		activeIcon++;
		if (activeIcon == 4)
		{
			activeIcon = 1;
		}
	}
}
