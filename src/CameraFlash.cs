/*
 * Each activation calls aManager.Play(4) and starts the cameraFlash animator state; SelfClose
 * deactivates the object, so reactivating it replays both.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour
{
    public AudioManager aManager;

    private Animator animator;

    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        if (aManager != null)
        {
            aManager.Play(4);
        }

        if (animator != null)
        {
            animator.Play("cameraFlash");
        }
    }

    private void SelfClose()
    {
        gameObject.SetActive(false);
    }
}
