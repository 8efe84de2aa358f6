/*
 * Slows all game time to half speed. Each frame it turns this object toward the target and moves
 * it forward 0.5 units per scaled second, which is 0.25 units per real second.
 */
using UnityEngine;

public class OrbitEffect : MonoBehaviour
{
	public Transform target;

	private void Start()
	{
		Time.timeScale = 0.5f;
	}

	private void Update()
	{
		Quaternion targetRotation = Quaternion.LookRotation(target.position - transform.position);
		// The Slerp factor is Time.deltaTime, so the turn is gradual and depends on frame time.
		transform.localRotation = Quaternion.Slerp(transform.localRotation, targetRotation, Time.deltaTime);
		transform.Translate(0f, 0f, 0.5f * Time.deltaTime);
	}
}
