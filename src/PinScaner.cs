/*
 * Counts the pins still standing after a roll and recognises named split patterns. OnEnable clears
 * the shared AssemblyManager.upPins array. While the scanner is active, each collider tagged with
 * "Pin" that enters the trigger is stored there in order of arrival. OnDisable turns that count
 * into a knocked-down total, raises the pin-down event and classifies the standing set, unless the
 * game was left. The results live in static fields that other code reads.
 */
using UnityEngine;

public class PinScaner : MonoBehaviour
{
	/// <summary>
	/// Holds the previous value between scans, because OnDisable computes the new value from it.
	/// </summary>
	public static int pinsDownCount = 0;

	private int pinsUpCount;
	private int result;
	public static bool isSpecialEventDetected;
    public static int specialEventType;

	private void OnEnable()
	{
		pinsUpCount = 0;
		for (int i = 0; i < AssemblyManager.upPins.Length; i++)
		{
			if (AssemblyManager.upPins[i] != null)
			{
				AssemblyManager.upPins[i] = null;
			}
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if (other.tag.Contains("Pin"))
		{
			// Colliders fill upPins in the order they arrive. A collider that enters again is
			// stored again, and the index must stay within the array's length.
			AssemblyManager.upPins[pinsUpCount] = other.gameObject;
			pinsUpCount++;
		}
	}

	private void OnDisable()
	{
		if (!GameManager.GAME_LEAVED)
		{
			// On a first roll with the previous value 0 and 4 pins standing, this gives 10 - 0 - 4
			// = 6. On the next roll, with 6 from before and 1 standing, it gives 10 - 6 - 1 = 3.
			pinsDownCount = 10 - pinsDownCount - pinsUpCount;
			EventManager.TriggerPinDownCalculated(pinsDownCount);
			IsSpecialEvent();
		}
	}

    //Special split type detection is handled by the tags of the standing pins
    public bool IsSpecialEvent()
    {
        // Collects one character per standing pin, in array order. Because arrival order varies,
        // each pattern below is matched in every order.
        string pinTagIndex = string.Empty;
        isSpecialEventDetected = false;

        // Reads indexes 0 to 9, so upPins must have at least ten entries.
        for (int i = 0; i < 10; i++)
        {
            if (AssemblyManager.upPins[i] != null)
            {
                string pinTag = AssemblyManager.upPins[i].tag;
                // Takes the character at index 3 of the tag, so a tag "Pin6" adds "6". Every pin
                // tag must be at least four characters long, or Substring throws.
                pinTagIndex += pinTag.Substring(3, 1);
                Debug.Log(pinTagIndex);
            }
        }

        // The checks run in order and the first match wins. Exact-string checks cover two- and
        // three-pin sets.
        if (pinTagIndex.Equals("69") || pinTagIndex.Equals("96"))
        {
            isSpecialEventDetected = true;
            specialEventType = 0;
            Debug.Log("Bedpost on screen!");
        }
        //6|8 7|9 
        else if (pinTagIndex.Equals("68") || pinTagIndex.Equals("86") || pinTagIndex.Equals("79") || pinTagIndex.Equals("97"))
        {
            isSpecialEventDetected = true;
            specialEventType = 1;
            Debug.Log("Cincinnati on screen!");
        }
        else if (pinTagIndex.Equals("46") || pinTagIndex.Equals("64") || pinTagIndex.Equals("49") || pinTagIndex.Equals("94"))
        {
            isSpecialEventDetected = true;
            specialEventType = 2;
            Debug.Log("Woolworth on screen!");
        }
        //4 6 9 
        else if (pinTagIndex.Equals("469") || pinTagIndex.Equals("496") || pinTagIndex.Equals("649") || pinTagIndex.Equals("694") || pinTagIndex.Equals("946") || pinTagIndex.Equals("964"))
        {
            isSpecialEventDetected = true;
            specialEventType = 3;
            Debug.Log("Sour apple on screen!");
        }
        else if (pinTagIndex.Equals("16") || pinTagIndex.Equals("61") || pinTagIndex.Equals("29") || pinTagIndex.Equals("92"))
        {
            isSpecialEventDetected = true;
            specialEventType = 4;
            Debug.Log("Baby split on screen!");
        }

        //1 6 9  
        else if (pinTagIndex.Equals("169") || pinTagIndex.Equals("196") || pinTagIndex.Equals("619") || pinTagIndex.Equals("691") || pinTagIndex.Equals("916") || pinTagIndex.Equals("961"))
        {
            isSpecialEventDetected = true;
            specialEventType = 5;
            Debug.Log("Christmas tree on screen!");
        }

        else if (pinTagIndex.Equals("269") || pinTagIndex.Equals("296") || pinTagIndex.Equals("629") || pinTagIndex.Equals("692") || pinTagIndex.Equals("926") || pinTagIndex.Equals("962"))
        {
            isSpecialEventDetected = true;
            specialEventType = 5;
            Debug.Log("Christmas tree on screen!");
        }

        //Contains 1 2 3 5 6 9
        else if (pinTagIndex.Contains("1") && pinTagIndex.Contains("2") && pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("9") && pinTagIndex.Length == 6)
        {
            isSpecialEventDetected = true;
            specialEventType = 6;
            Debug.Log("Spread Eagle on screen!");
        }

        //Contains 3 5 6 7 9
        else if (pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("7") && pinTagIndex.Contains("9") && pinTagIndex.Length == 5)
        {
            isSpecialEventDetected = true;
            specialEventType = 7;
            Debug.Log("Greek church on screen!");
        }

        //Contains 3 5 6 8 9
        else if (pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("8") && pinTagIndex.Contains("9") && pinTagIndex.Length == 5)
        {
            isSpecialEventDetected = true;
            specialEventType = 7;
            Debug.Log("Greek church on screen!");
        }

        //Contains 3 5 6 9
        else if (pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("9") && pinTagIndex.Length == 4)
        {
            isSpecialEventDetected = true;
            specialEventType = 8;
            Debug.Log("Big four on screen!");
        }

        //Contains 2 3 5 6 9
        else if (pinTagIndex.Contains("2") && pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("9") && pinTagIndex.Length == 5)
        {
            isSpecialEventDetected = true;
            specialEventType = 9;
            Debug.Log("Big five on screen!");
        }

        //Contains 1 3 5 6 9
        else if (pinTagIndex.Contains("1") && pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("9") && pinTagIndex.Length == 5)
        {
            isSpecialEventDetected = true;
            specialEventType = 9;
            Debug.Log("Big five on screen!");
        }

        //Contains 1 3 5 6 7 9
        else if (pinTagIndex.Contains("1") && pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("7") && pinTagIndex.Contains("9") && pinTagIndex.Length == 6)
        {
            isSpecialEventDetected = true;
            specialEventType = 10;
            Debug.Log("Big six on screen!");
        }

        //Contains 2 3 5 6 8 9
        else if (pinTagIndex.Contains("2") && pinTagIndex.Contains("3") && pinTagIndex.Contains("5") && pinTagIndex.Contains("6") && pinTagIndex.Contains("8") && pinTagIndex.Contains("9") && pinTagIndex.Length == 6)
        {
            isSpecialEventDetected = true;
            specialEventType = 10;
            Debug.Log("Big six on screen!");
        }

        // Stays false when no pattern matches, including when no pins are standing.
        return isSpecialEventDetected;
    }
}
