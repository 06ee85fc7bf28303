/*
 * Writes the sentence letter by letter at the pencil tip while the right mouse button is held and
 * the tip is over the paper. Update starts and stops the WriteText coroutine. Each step spawns a
 * text prefab under lettersParrent, names it by creation count for LettersDetection, and shortens
 * the delay for the next step. Every scoreInterval letters it raises the static playerScore shared
 * with GameManager and LettersDetection, and GotScore refreshes the display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class RightHandManager : MonoBehaviour
{
    public RectTransform rightHandTransform;
    public RectTransform pencilTipTransform;
    public PencilTipCollision pencilTipCollision;
    public RectTransform letterTransform;
    public Transform lettersParrent;
    public ParticleSystem pencilTipParticle;
    public AudioSource writingAudioSource;
    [TextArea(3, 10)]
    public string sentence;
    public float letterSizeX= 4; public float letterSizeY = 4; public float writeDelay = 0.5f;
    public Vector2 firstHandPosition;
    /// <summary>
    /// sentenceCounter indexes the next character of sentence and wraps to 0. letterCounter is only
    /// ever incremented, which keeps letter names unique.
    /// </summary>
    int sentenceCounter; int letterCounter;
    bool isWriting;
    int layerMask;
    float startingWriteDelay;
    //Score Counter
    [Header("Scoring")]
    public Animator scoreAnimator;
    public int scoreInterval;
    public static int playerScore;
    public TextMeshProUGUI scoreText;
    
    void Start()
    {
        sentenceCounter = 0;
        playerScore = 0;
        GotScore();
        // Stores the inspector value so that writeDelay can be restored after the speed-up in
        // WriteText.
        startingWriteDelay = writeDelay;
    }
    void Update()
    {
        if(Input.GetMouseButton(1)) //right mouse button clicked
        {
            if(isWriting == false && pencilTipCollision.isOnPaperTrigger == true)
            {
                isWriting = true;
                writingAudioSource.Play();
                // The isWriting guard keeps a held button from starting a new coroutine every
                // frame; an old writer still waiting out its delay is stopped first.
                StopAllCoroutines();
                StartCoroutine(WriteText());
            }
        }
        //if right mouse button not clicked and if we were writing before, this part of code will execute
        else if(isWriting == true)
        {
            // Button released: the running coroutine leaves its loop after its current wait
            // because isWriting is now false.
            isWriting = false;
            writeDelay = startingWriteDelay;
            writingAudioSource.Stop();
            GetComponent<Animator>().SetBool("IsWriting", false);
        }
        // This runs after the button branch, so leaving the paper stops writing even while the
        // button is held. Moving back onto the paper with the button held starts a new coroutine.
        if(pencilTipCollision.isOnPaperTrigger != true)
        {
            writeDelay = startingWriteDelay;
            isWriting = false;
            writingAudioSource.Stop();
            GetComponent<Animator>().SetBool("IsWriting", false);
        }
    }

    IEnumerator WriteText()
    {
        // slowly increase the writing speed as long as we write.
        while (isWriting)
        {
            // Each letter cuts the delay by 1%, down to about a hundredth of the starting value:
            // 0.5 s becomes 0.495, then 0.49005, and levels off near 0.005 s.
            if (writeDelay > startingWriteDelay / 100)
            {
                writeDelay -= writeDelay/100; //slowly changing
            }
            // The index is wrapped before reading because it advances after each letter and can
            // reach sentence.Length. An empty sentence makes sentence[0] throw.
            if(sentenceCounter > sentence.Length-1)
            {
                sentenceCounter = 0;
            }

            writingAudioSource.pitch = Random.Range(-3f,2f);
            gameObject.GetComponent<Animator>().SetBool("IsWriting", true);
            pencilTipParticle.Play();
            //letter creator
            var letter = Instantiate(letterTransform, pencilTipTransform.position, letterTransform.rotation, lettersParrent);
            // The text starts empty and receives one character below. The name is the number that
            // LettersDetection parses.
            letter.gameObject.GetComponent<TextMeshProUGUI>().text = string.Empty;
            letterCounter++;
            letter.gameObject.name = letterCounter.ToString();
            //---
            if (sentence[sentenceCounter] == ' ')
            {
                // A space is skipped rather than written, so a single space never gets its own
                // letter; with two spaces in a row, the second one is written.
                sentenceCounter++;
                if (sentenceCounter > sentence.Length - 1)
                {
                    sentenceCounter = 0;
                }
            }
            //add point to player score every scoreInterval letters
            if(letterCounter % scoreInterval == 0)
            {
                // For example, scoreInterval 5 scores on letters 5, 10 and 15. A scoreInterval of
                // 0 makes the modulo throw.
                playerScore++;
                scoreAnimator.SetTrigger("GotScore");
                GotScore();
            }
            //---

            letter.gameObject.GetComponent<TextMeshProUGUI>().text += sentence[sentenceCounter];
            sentenceCounter++;
            // Waits writeDelay plus one frame per letter. The delay is read when each wait starts,
            // so a speed change applies from the next letter.
            yield return new WaitForSeconds(writeDelay);
            yield return null;
        }
        StopAllCoroutines();
    }
    public void GotScore()
    {
        // Public, so LettersDetection can refresh the shown score after applying a penalty.
        scoreText.SetText(playerScore.ToString());
    }
}
