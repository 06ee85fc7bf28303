/*
 * Picks one random index at Start and uses it for both arrays, so the intro paper's sprite matches
 * the spawned exam paper prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class PaperGenerator : MonoBehaviour
{
    public GameObject startAnimationPaper;
    public GameObject examPaperParent;
    public GameObject[] paperPrefabs;
    public Sprite[] paperSprites;

    void Start()
    {
        // The int overload excludes the maximum, so number can be 0 up to paperPrefabs.Length - 1;
        // paperSprites needs at least that many entries.
        int number = Random.Range(0, paperPrefabs.Length);
        startAnimationPaper.GetComponent<Image>().sprite = paperSprites[number];
        Instantiate(paperPrefabs[number], examPaperParent.transform);
    }
}
