/*
 * The camera moves in LateUpdate, after Update has moved the target, and its position comes from
 * the target's yaw alone. It takes the point distance behind the target on the horizontal plane
 * and eases the height separately. Awake copies the fields, so Reset restores whatever they held
 * when Awake ran, not the defaults declared here.
 */
using UnityEngine;

/// <summary>
/// Keeps the camera behind its target at distance and height, damping its turn and climb.
/// rotationOffset turns the view around the target; Reset puts back the values it began with.
/// </summary>
public class SmoothFollowCSharp : MonoBehaviour
{
    public Transform target;
    public float distance = 10f;
    public float height = 5f;
    public float heightDamping = 2f;
    public float rotationDamping = 3f;
    public float rotationOffset;
    private float startDistance;
    private float startHeight;
    private float startHeightDamping;
    private float startRotationDamping;
    private float startRotationOffset;

    private void Awake()
    {
        startDistance = distance;
        startHeight = height;
        startHeightDamping = heightDamping;
        startRotationDamping = rotationDamping;
        startRotationOffset = rotationOffset;
    }

    public void Reset()
    {
        distance = startDistance;
        height = startHeight;
        heightDamping = startHeightDamping;
        rotationDamping = startRotationDamping;
        rotationOffset = startRotationOffset;
    }

    private void LateUpdate()
    {
        if (target == null)
        {
            return;
        }

        float wantedRotationAngle = target.eulerAngles.y + rotationOffset;
        // Each frame closes a fraction of the gap equal to damping times deltaTime. At a damping
        // of 3 and a frame of 1/30 s that fraction is 0.1, so a 90 degree gap shrinks by 9
        // degrees.
        float currentRotationAngle = Mathf.LerpAngle(transform.eulerAngles.y, wantedRotationAngle, rotationDamping * Time.deltaTime);
        float currentHeight = Mathf.Lerp(transform.position.y, target.position.y + height, heightDamping * Time.deltaTime);

        // Any height the target has is dropped here and replaced by the eased value on the next
        // line.
        Vector3 position = target.position - Quaternion.Euler(0, currentRotationAngle, 0) * Vector3.forward * distance;
        position.y = currentHeight;
        transform.position = position;
        transform.LookAt(target);
    }
}
