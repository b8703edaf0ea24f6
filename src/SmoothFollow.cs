/*
 * Moves the main camera upward after a target, never down and never off x = 0. Follow turns this
 * on or off, and ResetCam puts the camera back at its start.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{

    private Transform mainCam;
    public Transform target;

    public float dampTime = 0.15f;
    private Vector3 velocity = Vector3.zero;

    bool follow;
    const float Y_OFFSET = -.5f;
    const float X_OFFSET = 2;

    private Rigidbody2D targetRigidBody;

    private Vector3 resetPos = new Vector3(0, 0, -10);

    private Vector3 targetPos;
    public bool IsFollow()
    {
        return follow;
    }
    void Awake()
    {
        // The component starts disabled, so LateUpdate does nothing until Follow(true) is called.
        enabled = false;
        follow = false;
    }

    public void ResetCam(Transform target)
    {
        if (mainCam == null)
        {
            // The camera transform is fetched on the first reset and then reused.
            mainCam = Camera.main.transform;
        }

        this.target = target;
        mainCam.position = resetPos;
        enabled = false;
    }

    void LateUpdate()
    {
        if (follow)
        {
            targetPos.x = 0;
            targetPos.y = target.position.y + Y_OFFSET;
            targetPos.z = mainCam.position.z;

            // The camera moves only when the target point is above it, so it never follows the
            // target down.
            if (targetPos.y > mainCam.position.y)
            {
                // The factor per frame is fixed. At the default dampTime it closes 0.24% of the
                // gap each frame, so the speed depends on frame rate.
                mainCam.transform.position = Vector3.Lerp(mainCam.transform.position, targetPos, dampTime * 0.016f);
            }

        }
    }

    public void Follow(bool value)
    {
        // Calls are ignored while this GameObject is inactive.
        if (gameObject.activeSelf)
        {
            follow = value;
            enabled = value;
        }
    }
}
