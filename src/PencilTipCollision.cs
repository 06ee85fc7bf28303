/*
 * Tracks whether the pencil tip's trigger is inside the collider named "Paper Mask".
 * RightHandManager reads the resulting flag to allow writing.
 */
using UnityEngine;

public class PencilTipCollision : MonoBehaviour
{
    [SerializeField] public bool isOnPaperTrigger;

    void OnTriggerStay(Collider other)
    {
        if (other.name == "Paper Mask")
        {
            isOnPaperTrigger = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if(other.name == "Paper Mask")
        {
            isOnPaperTrigger = false;
        }
    }
}
