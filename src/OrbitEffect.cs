using UnityEngine;

public class OrbitEffect : MonoBehaviour
{
	public Transform target;

	private void Start()
	{
		// Halves global game speed when this starts, and nothing here restores it.
		Time.timeScale = 0.5f;
	}

	private void Update()
	{
		Vector3 vector = target.position - base.transform.position;
		Quaternion b = Quaternion.LookRotation(vector);
		Quaternion localRotation = base.transform.localRotation;
		// Turns gradually toward the target while moving forward at 0.5 units per second.
		base.transform.localRotation = Quaternion.Slerp(localRotation, b, Time.deltaTime);
		base.transform.Translate(0f, 0f, 0.5f * Time.deltaTime);
	}
}
