using UnityEngine;

public class TrailMovement : MonoBehaviour
{
    public GameObject pencilTip;
    public float followSpeed;
    void Update()
    {
        // Translate moves this object by its distance to the tip times speed and frame time, in
        // its own local space.
        gameObject.transform.Translate((Vector2)(pencilTip.transform.position - transform.position) * Time.deltaTime * followSpeed);
    }
}
