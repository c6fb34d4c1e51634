using UnityEngine;

/// <summary>
/// A mission stop. tagging names its kind: 1 pick, 2 drop, 3 petrol, 4 repair, 5 shopping mall and
/// 6 hospital. When the car's collider enters an unchecked stop, the stop is handed to the active
/// level's PickPoint, which starts the step.
/// </summary>
public class BasePoint : MonoBehaviour
{
    public int tagging;
    public bool isChecked;

    public int GetTagging()
    {
        return tagging;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "CarCollider" && !isChecked)
        {
            // Only the current level's child is active, so its PickPoint is the one found.
            var pickPoint = (PickPoint)FindObjectOfType(typeof(PickPoint));
            pickPoint.NextPoint(transform, tagging);
        }
    }
}
