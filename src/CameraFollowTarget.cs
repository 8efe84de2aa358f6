using UnityEngine;

public class CameraFollowTarget : MonoBehaviour
{
    Camera cam;
    public GameObject objectToFollow;
    private void Awake()
    {
        cam = GetComponent<Camera>();
    }

    // Update is called once per frame
    void Update()
    {
        // Re-aimed every frame, so the camera keeps facing the target as either one moves.
        cam.transform.LookAt(objectToFollow.transform);
    }
}
