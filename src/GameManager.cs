/*
 * Runs one timed round and its end screen. Start switches two object lists off and on and zeroes
 * the static score kept in RightHandManager. StartTime, called from outside, launches a coroutine
 * that counts whole seconds up to gameTime. When the count ends, the coroutine destroys the listed
 * objects, shows the end menu with the final score and updates the high score stored in
 * PlayerPrefs. Pressing R or calling RestartGame reloads scene index 0.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public float gameTime;
    public GameObject endGameMenu;
    public GameObject newHighScoreGobj;

    //Object references
    public GameObject[] disableTheseAtEnd;
    public GameObject[] disableTheseObj;
    public GameObject[] enableTheseObj;

    public TextMeshProUGUI endScore;
    public TextMeshProUGUI highScoreText;
    /// <summary>
    /// Seconds counted by StartTimer; it starts at 0 with each new instance, such as after a scene
    /// reload.
    /// </summary>
    int timer;

    void Start()
    {
        for (int i = 0; i < disableTheseObj.Length; i++)
        {
            disableTheseObj[i].SetActive(false);
        }
        for (int i = 0; i < enableTheseObj.Length; i++)
        {
            enableTheseObj[i].SetActive(true);
        }
        // Static fields survive a scene load, so the shared score must be zeroed here after
        // RestartGame reloads the scene.
        RightHandManager.playerScore = 0;
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.R))
        {
            RestartGame();
        }
    }
    public void RestartGame()
    {
        // Index 0 is the first scene in the build list; reloading it recreates the scene's
        // objects, so Start runs again.
        SceneManager.LoadScene(0);
    }

    public void StartTime()
    {
        // The coroutine is started by its string name, so renaming StartTimer is not caught at
        // compile time.
        StartCoroutine("StartTimer");
        endGameMenu.SetActive(false);
    }
    IEnumerator StartTimer()
    {
        // Each pass waits one second plus one frame. With gameTime = 60, the loop ends after 60
        // passes, a little over 60 seconds. A fractional gameTime such as 59.5 also takes 60
        // passes because timer is an int.
        while(timer < gameTime)
        {
            timer++;
            Debug.Log(timer);
            yield return new WaitForSeconds(1);
            yield return null;
        }
        // These objects are destroyed rather than deactivated, so they stay gone until the scene
        // reloads.
        for (int i = 0; i < disableTheseAtEnd.Length; i++)
        {
            Destroy(disableTheseAtEnd[i]);
        }
        endGameMenu.SetActive(true);
        endScore.text = RightHandManager.playerScore.ToString();
     
        //Save the score
        if(PlayerPrefs.HasKey("HighScore") == false)//oyuncu daha önce oyunu oynamadıysa
        {
            PlayerPrefs.SetInt("HighScore", RightHandManager.playerScore);//>highscore olarak yeni playerScori
            highScoreText.text = RightHandManager.playerScore.ToString();//highlight degerini dgistirildeki
        }
        else if (RightHandManager.playerScore > PlayerPrefs.GetInt("HighScore"))//score degerini ve yeni skoru karsilastir 
        {
            // Only a strictly greater score replaces the record and shows the new-high-score
            // object. A tie, such as record 12 and score 12, falls to the else branch and shows
            // the stored value.
            PlayerPrefs.SetInt("HighScore", RightHandManager.playerScore);    //skor biyse eskisin gecerse                   
            highScoreText.text = RightHandManager.playerScore.ToString();                           //yeni degeri ver'in     
            newHighScoreGobj.SetActive(true);
        }
        else
        {
            highScoreText.text = PlayerPrefs.GetInt("HighScore").ToString()  ;
        }

        StopAllCoroutines();
    }
    public void ExitGame()
    {
        Application.Quit();
    }
}
