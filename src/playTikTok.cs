/*
 * Plays or stops the assigned tikTokAudio source through two public methods.
 */
using UnityEngine;

public class playTikTok : MonoBehaviour
{
    public AudioSource tikTokAudio;
    public void PlayTikTok()
    {
        tikTokAudio.Play();
    }
    public void PauseTikTok()
    {
        tikTokAudio.Stop();
    }
}
