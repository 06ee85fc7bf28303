/*
 * Xunit tests drive the desk scene through the stub player loop: they set Input fields, step
 * frames, then read objects back by name. Before each test the constructor points PlayerPrefs at a
 * fresh temporary file, releases buttons 0 and 1 and rests the mouse on the paper centre. It then
 * rebuilds scene 0 and runs a tenth of a second so Start has run. Input, Time, the object list and
 * PlayerPrefs.path are static stub state, which parallel runs would share; the assembly attribute
 * turns those off.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // GetTempFileName creates an empty file, so the stub's PlayerPrefs reads no keys and each
        // test starts without a high score.
        PlayerPrefs.path = Path.GetTempFileName();
        SceneManager.scenes[0] = DeskScene.Build;
        (Input.mousePosition, Input.buttons[0], Input.buttons[1]) = (new Vector3(400, 300), false, false);
        SceneManager.LoadScene(0);
        Run(0.1f);
    }

    static void Run(float seconds)
    {
        // The frame count is seconds × 60, rounded: 0.1 gives 6 frames and 0.02 gives 1.
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            PlayerLoop.Step();
        }
    }

    static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    static Transform[] Letters => GameObject.Find("Letters").transform.Cast<Transform>().ToArray();
    static string Score => Get<TextMeshProUGUI>("Score").text;
    static int Crosses => Letters.Sum(l => l.Cast<Transform>().Count(c => c.name == "Cross(Clone)"));
    static Vector3 At(string name) => GameObject.Find(name).transform.position;
    static float Angle(string name) => Mathf.Atan2(Get<Transform>(name).rotation.z, Get<Transform>(name).rotation.w) * 2 * Mathf.Rad2Deg;
    /// <summary>
    /// The up flag lasts one frame, since the next Step's EndFrame clears it.
    /// </summary>
    static void Release(int button) => (Input.buttons[button], Input.buttonsUp[button]) = (false, true);

    [Fact]
    public void HoldingTheRightButtonOnThePaperWritesTheSentenceUntilReleased()
    {
        Input.buttons[1] = true;
        Run(0.1f);
        Release(1);
        Run(0.02f);
        Input.buttons[1] = true;
        Run(1.5f);
        Assert.Equal("Thequi", string.Concat(Letters.Select(l => l.GetComponent<TextMeshProUGUI>().text)));
        Assert.NotEqual("0", Score);
        Release(1);
        Run(0.1f);
        var written = Letters.Length;
        Run(1);
        Assert.Equal(written, Letters.Length);
        Assert.False(Get<AudioSource>("Right_Hand").isPlaying || Get<Animator>("Right_Hand").GetBool("IsWriting"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(9)]
    public void LettersPiledAtOneSpotGetOneCrossAndThePenaltyNeverBelowZero(int penalty)
    {
        Input.buttons[1] = true;
        Run(2.1f);
        Input.keysDown.Add(KeyCode.R);
        Run(0.02f);
        // letterTransform is the Letter template, and the stub's Clone copies fields member by
        // member, so letters cloned after this carry the new penalty.
        Get<RightHandManager>("Right_Hand").letterTransform.GetComponent<LettersDetection>().crossingScorePenaltyAmount = penalty;
        Run(1.6f);
        Release(1);
        var score = int.Parse(Score);
        Run(4);
        Assert.Equal(1, Crosses);
        // With a penalty of 9 the expected score is held at zero by Math.Max.
        Assert.Equal(Math.Max(0, score - penalty), int.Parse(Score));
    }

    [Fact]
    public void LettersSpreadByMovingThePaperGetNoCrossAndNoneComeWithThePaperAway()
    {
        Input.buttons[0] = Input.buttons[1] = true;
        // With the paper held, the mouse moves 5 pixels every tenth of a second, from x 400 to
        // 545.
        for (int i = 0; i < 30; i++)
        {
            Input.mousePosition = new Vector3(400 + 5 * i, 300);
            Run(0.1f);
        }
        Input.mousePosition = new Vector3(700, 300);
        Run(2.5f);
        var written = Letters.Length;
        Run(1);
        Assert.True(written > 8 && written == Letters.Length);
        Assert.Equal(0, Crosses);
    }

    [Fact]
    public void TheLeftHandGrabsCarriesAndDropsThePaper()
    {
        (Input.buttons[0], Input.mousePosition) = (true, new Vector3(450, 320));
        Run(0.1f);
        Assert.Equal("Left_Hand", Get<Transform>("Paper Mask").parent.name);
        Assert.True(Get<AudioSource>("Paper Mask").isPlaying);
        Input.mousePosition = new Vector3(500, 350);
        Run(0.1f);
        // The mouse moved by (50, 30) from the grab point, so the paper centre follows from (400,
        // 300).
        Assert.Equal(new Vector3(450, 330), At("Paper Mask"));
        Release(0);
        Run(0.1f);
        Input.mousePosition = new Vector3(100, 100);
        Run(0.1f);
        Assert.Equal("Canvas", Get<Transform>("Paper Mask").parent.name);
        Assert.Equal(new Vector3(450, 330), At("Paper Mask"));
    }

    [Fact]
    public void TheWheelTurnsTheGrabbedPaperOnly()
    {
        // EndFrame zeroes scroll after one frame, so each value set here is a single wheel step;
        // without the left button the paper stays at 0.
        Input.scroll = 1;
        Run(0.1f);
        Assert.Equal(0, Angle("Paper Mask"));
        Input.buttons[0] = true;
        foreach (var (scroll, angle) in new[] { (1, 15), (1, 30), (-1, 15) })
        {
            Input.scroll = scroll;
            Run(0.1f);
            // Steps of 15 degrees match the rotationSpeed set in DeskScene, checked to three
            // decimals.
            Assert.Equal(angle, Angle("Paper Mask"), 3);
        }
    }

    [Fact]
    public void TheArmTurnsTowardTheHandAndTheTrailMoves()
    {
        Run(2);
        Assert.Equal(-Mathf.Atan2(300, 400) * Mathf.Rad2Deg, Angle("Left_Arm"), 1);
        // x 400 is where DeskScene placed the pencil tip that the trail is given.
        Assert.Equal(400, At("Trail").x, 1);
    }

    [Fact]
    public void RoundsEndWithTheMenuAndKeepTheHighScoreUntilRestarted()
    {
        // Each round gives the seconds of writing and the expected end score, stored high score
        // and badge; the third round scores below the kept high score of 1.
        foreach (var (writing, score, high, badge) in new[] { (0.2f, "0", "0", false), (0.7f, "1", "1", true), (0.2f, "0", "1", false) })
        {
            var game = Get<GameManager>("Game");
            Assert.True(game.endGameMenu.activeSelf && !game.newHighScoreGobj.activeSelf && Score == "0" && Letters.Length == 0);
            game.StartTime();
            Assert.False(game.endGameMenu.activeSelf);
            Input.buttons[1] = true;
            Run(writing);
            Release(1);
            // 31 seconds outlast the gameTime of 30 set in DeskScene.
            Run(31);
            Assert.True(game.endGameMenu.activeSelf && GameObject.Find("Right_Hand") == null);
            Assert.Equal((score, high, badge, int.Parse(high)), (game.endScore.text, game.highScoreText.text, game.newHighScoreGobj.activeSelf, PlayerPrefs.GetInt("HighScore")));
            // R leads into the state the next round asserts at its start.
            Input.keysDown.Add(KeyCode.R);
            Run(0.1f);
        }
    }

    [Fact]
    public void ExitGameQuits()
    {
        var quit = false;
        Application.quitting += () => quit = true;
        GameObject.Find("Game").SendMessage("ExitGame");
        Assert.True(quit);
    }

    [Fact]
    public void TheStartPaperShowsTheSpriteOfThePaperPlaced()
    {
        var placed = GameObject.Find("Exam Paper").transform.Cast<Transform>().Single();
        Assert.Equal(Get<Image>("Start Paper").sprite.name + "(Clone)", placed.name);
    }

    [Fact]
    public void TheClockTicksUntilPaused()
    {
        GameObject.Find("Game").SendMessage("PlayTikTok");
        Assert.True(Get<AudioSource>("Game").isPlaying);
        GameObject.Find("Game").SendMessage("PauseTikTok");
        Assert.False(Get<AudioSource>("Game").isPlaying);
    }

    [Fact]
    public void OpenURLLinkHandsTheAddressToThePlatform()
    {
        var log = new StringWriter();
        // The stub's Debug.Log writes to standard error, so redirecting it captures the logged
        // address.
        Console.SetError(log);
        GameObject.Find("Game").SendMessage("OpenURLLink", "https://example.com/");
        Assert.Contains("https://example.com/", log.ToString());
    }
}
