/*
 * Checks once, after detectionDelayTime, whether a written letter overlaps letters that are not
 * its neighbours in writing order. If it does, the letter is marked with a cross and a score
 * penalty is subtracted. Letters are named by their creation count, so their names are parsed as
 * numbers to compare order. A static flag shared by every letter allows only one cross per
 * addAnotherCrossInterval across the scene.
 */
using UnityEngine;
using TMPro;

public class LettersDetection : MonoBehaviour
{
    /// <summary>
    /// Shared by all letters: one letter's cross blocks crosses on every other letter until
    /// CrossIntervalCounter on that letter runs.
    /// </summary>
    static bool crossAllower = true;
    public GameObject crossPrefab;
    public float detectionRadious;
    public float CrossDetectionRadious;
    public float detectionDelayTime;
    public int detectionLetterInterval; //eger alt harfler diizniyse algilamasin diye range falan
    public int crossingScorePenaltyAmount;
    public float addAnotherCrossInterval;
    RightHandManager rightHandManager;
    int crossCounter;
    public void Start()
    {
        // The check runs once per letter, detectionDelayTime after the letter appears; overlaps
        // that arise later are not checked again.
        Invoke("DetectHitingOtherLetters", detectionDelayTime);
        rightHandManager = GameObject.Find("Right_Hand").GetComponent<RightHandManager>();
    }
    void DetectHitingOtherLetters()
    {
        Collider[] detectedLetter = Physics.OverlapSphere(transform.position, detectionRadious);
        Collider[] CrossDetectedLetter = Physics.OverlapSphere(transform.position, CrossDetectionRadious);
        // A cross already within CrossDetectionRadious cancels the whole check, so one spot does
        // not collect several crosses.
        for (int i = 0; i < CrossDetectedLetter.Length; i++)
        {
            if (CrossDetectedLetter[i].name == "Cross(Clone)")
            {
                return;
            }
        }
        
        foreach (var item in detectedLetter)
        {
            if(item.tag == "Letter")
            {
                // Only letters at least detectionLetterInterval apart in writing order count. For
                // example, interval 3 on letter 10 ignores letters 8 to 12 and penalises letters 7
                // or 13. int.Parse throws if a "Letter"-tagged collider's name is not a number.
                if (int.Parse(item.name) >= int.Parse(gameObject.name)+detectionLetterInterval || int.Parse(item.name) <= int.Parse(gameObject.name) - detectionLetterInterval)
                {
                    if(crossAllower == true)
                    {
                        crossAllower = false;
                        // The cross is parented to this letter, so it is destroyed along with the
                        // letter.
                        Instantiate(crossPrefab, transform.position, transform.rotation, transform);
                        crossCounter++;
                        Invoke("CrossIntervalCounter", addAnotherCrossInterval);
                        RightHandManager.playerScore -= crossingScorePenaltyAmount;
                        // The score is clamped at 0; for example, a score of 2 with a penalty of 5
                        // becomes 0.
                        if(RightHandManager.playerScore < 0)
                        {
                            RightHandManager.playerScore = 0;
                        }
                        rightHandManager.GotScore();
                    }
                }
            }

        }
    }

    // A pending CrossIntervalCounter dies with the letters when the scene reloads.
    void OnDestroy()
    {
        crossAllower = true;
    }

    void CrossIntervalCounter()
    {
        Debug.Log("changed cross allower state.");
        // Runs on the letter that placed the cross and reopens crossing for every letter.
        crossAllower = true;
    }
}
