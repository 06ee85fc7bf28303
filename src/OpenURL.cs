/*
 * Passes the given URL string to Application.OpenURL so it opens outside the game.
 */
using UnityEngine;

public class OpenURL : MonoBehaviour
{
    public void OpenURLLink(string URL)
    {
        Application.OpenURL(URL);
    }
}
