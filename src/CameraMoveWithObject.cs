/*
 * Keeps this camera at a fixed offset from a target object every frame: the same x, 0.115 above
 * and 1 unit behind on z. Following stops when the stop-camera event fires and starts again when
 * the component is re-enabled.
 */
using UnityEngine;

public class CameraMoveWithObject : MonoBehaviour
{
	public GameObject objectToMoveWith;

	public bool moveWithObject = true;

	private void OnEnable()
	{
		moveWithObject = true;
		EventManager.onStopCamera += EventManager_onStopCamera;
	}

	private void OnDisable()
	{
		EventManager.onStopCamera -= EventManager_onStopCamera;
	}

	private void EventManager_onStopCamera()
	{
		moveWithObject = false;
	}

	private void LateUpdate()
	{
		if (moveWithObject)
		{
			float z = objectToMoveWith.transform.position.z - 1f;
			float y = objectToMoveWith.transform.position.y + 0.115f;
			transform.position = new Vector3(objectToMoveWith.transform.position.x, y, z);
		}
	}
}
