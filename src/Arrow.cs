using UnityEngine;

/// <summary>
/// Guide arrow that faces the next stop, which PickPoint sets as its target.
/// </summary>
public class Arrow : MonoBehaviour
{
    public Transform target;

    private void Update()
    {
        if (target != null)
        {
            transform.LookAt(target);
        }
    }
}
