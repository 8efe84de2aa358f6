/*
 * Passes the animation-end call from this child object to the NewsEffect on its parent.
 */
using UnityEngine;

public class NewsEffectHelper : MonoBehaviour
{
	private NewsEffect newsEffect;

	private void Start()
	{
		newsEffect = transform.parent.GetComponent<NewsEffect>();
	}

	public void OnAnimationEnd()
	{
		newsEffect.OnAnimationEnd();
	}
}
