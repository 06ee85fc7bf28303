// The host's part: registers scene 0, feeds the typed input to the stand-in's Input and runs the player loop at 60 frames a second.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

// Invariant culture makes float.Parse accept a dot as the decimal point and makes Status print
// one, whatever the machine's locale.
CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
SceneManager.scenes[0] = DeskScene.Build;
SceneManager.LoadScene(0);
// One frame runs first, so the scene's Start methods run before the first command is read.
PlayerLoop.Step();
var quit = false;
// Quitting from a script sets the flag that ends both the command loop and a running wait.
Application.quitting += () => quit = true;
string line;
while (!quit && (line = Console.ReadLine()) != null)
{
    // A blank line leaves no words, so words[0] throws and the catch prints the error without
    // stopping the loop.
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float Number(int i) => float.Parse(words[i]);
    try
    {
        // Every command but wait advances exactly one frame, so an input lasts that frame before
        // EndFrame clears the up flags, scroll and keys.
        var frames = 1;
        switch (words[0])
        {
            case "move": Input.mousePosition = new Vector3(Number(1), Number(2)); break;
            case "press": Input.buttons[(int)Number(1)] = true; break;
            case "release": (Input.buttons[(int)Number(1)], Input.buttonsUp[(int)Number(1)]) = (false, true); break;
            case "scroll": Input.scroll = Number(1); break;
            case "key": Input.keysDown.Add(Enum.Parse<KeyCode>(words[1])); break;
            case "send": GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null); break;
            // Seconds become frames at the fixed step: wait 0.5 gives 0.5 × 60 = 30 frames, and
            // zero or less still runs one.
            case "wait": frames = Math.Max(1, (int)Math.Round(Number(1) / Time.deltaTime)); break;
            default: throw new FormatException("unknown command");
        }
        for (int i = 0; i < frames && !quit; i++)
        {
            PlayerLoop.Step();
        }
        if (words[0] == "wait")
        {
            Console.WriteLine(Status());
        }
    }
    catch (Exception e)
    {
        Console.WriteLine($"? {line}: {e.Message}");
    }
}

static string Status()
{
    string On(bool? value) => value == true ? "on" : "off";
    string At(GameObject gameObject) => gameObject == null ? "gone" : $"({gameObject.transform.position.x:0},{gameObject.transform.position.y:0})";
    // For a turn about z alone the quaternion is (0, 0, sin θ/2, cos θ/2), so twice the atan2
    // gives θ, and a 30 degree turn reads back as 30.
    float Angle(GameObject gameObject) => gameObject == null ? 0 : Mathf.Atan2(gameObject.transform.rotation.z, gameObject.transform.rotation.w) * 2 * Mathf.Rad2Deg;
    var paper = GameObject.Find("Paper Mask");
    var letters = GameObject.Find("Letters")?.transform.Cast<Transform>().ToList() ?? new();
    var game = GameObject.Find("Game").GetComponent<GameManager>();
    var (writer, hand) = (GameObject.Find("Right_Hand"), GameObject.Find("Left_Hand"));
    return $"t={Time.time:0.00} score={GameObject.Find("Score").GetComponent<TextMeshProUGUI>().text} letters=\"{string.Concat(letters.Select(l => l.GetComponent<TextMeshProUGUI>().text))}\""
        + $" crosses={letters.Sum(l => l.Cast<Transform>().Count(c => c.name == "Cross(Clone)"))} paper={At(paper)} angle={Angle(paper):0} hand={At(hand)} arm={Angle(GameObject.Find("Left_Arm")):0} trail={At(GameObject.Find("Trail"))}"
        + $" held={hand?.transform.Cast<Transform>().FirstOrDefault()?.name ?? "none"}"
        + $" writing={On(writer?.GetComponent<AudioSource>().isPlaying)} pose={On(writer?.GetComponent<Animator>().GetBool("IsWriting"))} holding={On(hand?.GetComponent<Animator>().GetBool("Holding"))} onPaper={On(hand?.GetComponent<LeftHandPaperContrl>().isOnPaper)}"
        + $" menu={On(game.endGameMenu.activeSelf)} end={game.endScore.text} high={game.highScoreText.text} badge={On(game.newHighScoreGobj.activeSelf)} tick={On(game.GetComponent<AudioSource>().isPlaying)}";
}
