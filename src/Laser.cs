/*
 * Draws a line from this object to the receiver once, at Start. If either end moves later, the
 * line does not follow.
 */
using UnityEngine;

public class Laser : MonoBehaviour
{
	private LineRenderer lr;

	private RaycastHit hit;

	public GameObject receiver;

	private void Start()
	{
		lr = GetComponent<LineRenderer>();
		lr.SetPosition(0, transform.position);
		lr.SetPosition(1, receiver.transform.position);
	}
}
