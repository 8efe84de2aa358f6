/*
 * Forwards calls to the AssemblyManager on the parent object, and raises the pin-set event only
 * while AssemblyManager.pinSet is true.
 */
using UnityEngine;

public class PinAssemblyHelper : MonoBehaviour 
{
	public void LeavePins()
	{
		transform.parent.GetComponent<AssemblyManager>().LeavePins();
	}
	
	public void PickUpStandingPins()
	{
        transform.parent.GetComponent<AssemblyManager>().PickUpStandingPins();
	}

	private void Clear()
	{
		transform.parent.GetComponent<AssemblyManager>().SweepClear();		
	}

	public void PinAssembled()
    {
		if (AssemblyManager.pinSet)
		{
			EventManager.TriggerPinSet();
		}
	}
}
