// Stand-in for the Unity engine's UI, scene loading and TextMeshPro.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static Dictionary<int, Action> scenes = new();

        /// <summary>
        /// Loading happens at once here, whereas Unity finishes LoadScene in the next frame.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            GameObject.all.ForEach(o => { o.SendMessage("OnDestroy"); o.destroyed = true; });
            GameObject.all.Clear();
            PlayerLoop.routines.Clear();
            PlayerLoop.invokes.Clear();
            PlayerLoop.started.Clear();
            Physics.touching.Clear();
            scenes[sceneBuildIndex]();
        }
    }
}

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.Component
    {
        public string text = "";
        public void SetText(string sourceText) => text = sourceText;
    }
}
