/*
 * Each frame, turns this object toward target in the XY plane, easing the turn with Slerp so that
 * a larger speed turns it faster.
 */
using UnityEngine;

public class LeftHandArmRotation : MonoBehaviour
{
    public Transform target;
    public float speed;

    void Update()
    {
        Vector3 diff = target.transform.position - transform.position;
        float angle = Mathf.Atan2(diff.y, diff.x) * Mathf.Rad2Deg;
        Quaternion rot = Quaternion.AngleAxis(angle, Vector3.back);
        transform.rotation = Quaternion.Slerp(transform.rotation, rot, Time.deltaTime*speed);     
    }
}
