/*
 * Drives a left hand that follows the mouse over a UI canvas and picks up objects. Each frame the
 * hand is placed at the mouse point on the canvas. Holding the left button raycasts from the
 * camera and reparents the object that was hit under the hand; releasing the button returns it to
 * the canvas. While the last grabbed object is named "Paper Mask", the scroll wheel rotates the
 * paper, and the Animator's "Holding" flag follows both grabbing and scrolling.
 */
using UnityEngine;

public class LeftHandPaperContrl : MonoBehaviour
{
    public GameObject paper;
    public GameObject rotationGameObject;
    public GameObject handPivot;
    public GameObject canvas;
    public float rotationSpeed;
    public bool isOnPaper;
    public Animator leftHandAnimator;

    private RectTransform handRectPosition; //position to drag with mouse
    private RectTransform paperRect;
    private Vector2 deltaHandMove; //paperin hareket etmesi icin lazimm
    private Vector2 handPreMovePosition = new Vector2(0f, 0f); //sonradan acilip kapnaadigi icin
    private Vector3 screenPoint;
    private Vector3 offset;
    private Vector3 scanPos;
    private Vector3 rayForward;
    private bool alreadyHoldingSth;
    private bool scrollingMWheel;
    private GameObject heldObject;
    private RaycastHit hit;

    void Start()
    {
        handRectPosition = gameObject.GetComponent<RectTransform>();
        paperRect = paper.GetComponent<RectTransform>();
        rayForward = transform.TransformDirection(Vector3.forward) * 400;
        Cursor.visible = false;
    }
    public void NowOnPaper()
    {
        isOnPaper = true;
    }

    void Update()
    {
        Vector2 pos;
        // Maps the mouse screen point into the canvas's local space through Camera.main, then back
        // to world space, so the hand sits under the pointer at any canvas scale.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(canvas.transform as RectTransform, Input.mousePosition, Camera.main, out pos);
        transform.position = canvas.transform.TransformPoint(pos);
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        //held object to canvas' parent destination back
        if (Input.GetMouseButtonUp(0) && alreadyHoldingSth) 
        {
            // Release is handled before grabbing. GetMouseButton is false on the frame the button
            // goes up, so no new grab starts in that same frame.
            alreadyHoldingSth = false;
            // Any exception from reparenting, such as one thrown because the held object was
            // destroyed, is ignored, and the release still completes.
            try
            {
                heldObject.transform.SetParent(canvas.transform);
            }
            catch { }
            leftHandAnimator.SetBool("Holding", false);
        }
        //hold-raycast
        if (Input.GetMouseButton(0) && Physics.Raycast(ray, out hit, 100.0f) && alreadyHoldingSth == false)
        {
            // A grab needs a collider hit within 100 units. Because alreadyHoldingSth is checked,
            // the grab runs once per press, not once per frame while the button is held.
            Debug.DrawLine(ray.origin, hit.point);
            try
            {
                heldObject = hit.transform.gameObject; //yenybil hit
                // As a child of the hand, the object follows the hand's movement until it is
                // released.
                heldObject.transform.SetParent(gameObject.transform); //hand'in parent'ini al
                if (heldObject.GetComponent<AudioSource>() != null)
                {
                    heldObject.GetComponent<AudioSource>().Play();
                }
            }
            catch { }
            // This is set even when the try block failed, so a failed grab still counts as holding
            // until the button is released.
            alreadyHoldingSth = true; //couritne tutuyros
            leftHandAnimator.SetBool("Holding", true);
        }

        //If the object is the paper or if player actually holds the object
        if (heldObject != null)
        {
            // heldObject keeps the last grabbed object after release, so this check passes
            // whenever the last grab was the paper. The ray must also hit some collider, and the
            // scroll sign picks the rotation direction.
            if (Input.GetAxis("Mouse ScrollWheel") > 0f && Physics.Raycast(ray, out hit, 100.0f) && heldObject.name == "Paper Mask")
            {
                RotatePaper(1);
                leftHandAnimator.SetBool("Holding", true);
                scrollingMWheel = true;
            }
            else if (Input.GetAxis("Mouse ScrollWheel") < 0f && Physics.Raycast(ray, out hit, 100.0f) && heldObject.name == "Paper Mask")
            {
                RotatePaper(-1);
                leftHandAnimator.SetBool("Holding", true);
                scrollingMWheel = true;
            }
        }
        // When the wheel stops, the Holding flag set by scrolling is cleared. scrollingMWheel
        // limits this to the frame after a scroll, so it does not clear a normal grab's flag every
        // frame.
        if (Input.GetAxis("Mouse ScrollWheel") == 0f && scrollingMWheel == true)
        {
            scrollingMWheel = false;
            leftHandAnimator.SetBool("Holding", false);
        }
    }

    private void RotatePaper(int rotationDir)
    {
        // Turns the paper about its own position around world Z by rotationSpeed degrees per
        // scrolling frame; for example, speed 5 with direction -1 gives -5 degrees.
        paper.transform.RotateAround(paper.transform.position, Vector3.forward, rotationSpeed * rotationDir);
    }
}
