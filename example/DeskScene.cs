// The host's part: scene 0 built in code as the inspector would set it up; one world unit is one screen pixel.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Places the object at world (x, y, 0). A box Collider is added only when boxWidth is above zero,
/// and an omitted height or depth stays zero.
/// </summary>
public static class DeskScene
{
    static GameObject Make(string name, GameObject parent, float x, float y, float boxWidth = 0, float boxHeight = 0, float boxDepth = 0)
    {
        var gameObject = new GameObject(name);
        // Parenting comes before the position is set, so x and y are world coordinates wherever
        // the parent sits.
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.position = new Vector3(x, y, 0);
        if (boxWidth > 0)
        {
            gameObject.AddComponent<Collider>().size = new Vector3(boxWidth, boxHeight, boxDepth);
        }
        return gameObject;
    }

    public static void Build()
    {
        var camera = Make("Main Camera", null, 0, 0);
        (camera.tag, camera.transform.position) = ("MainCamera", new Vector3(0, 0, -10));
        camera.AddComponent<Camera>();
        var canvas = Make("Canvas", null, 0, 0);
        // Centred on (400, 300) and 400 by 300, the paper box covers screen x 200 to 600 and y 150
        // to 450.
        var paper = Make("Paper Mask", canvas, 400, 300, 400, 300, 2);
        paper.AddComponent<AudioSource>();
        var examPaperParent = Make("Exam Paper", paper, 400, 300);
        var letters = Make("Letters", paper, 400, 300);

        var prefabs = Make("Prefabs", null, 0, 0);
        // With the Prefabs root off, every template below it is inactive in hierarchy: it is not
        // found by name, gets no Start or Update and is left out of physics.
        prefabs.SetActive(false);
        var letter = Make("Letter", prefabs, 0, 0, 8, 8);
        letter.tag = "Letter";
        letter.AddComponent<TextMeshProUGUI>();
        var detection = letter.AddComponent<LettersDetection>();
        (detection.crossPrefab, detection.detectionRadious, detection.CrossDetectionRadious, detection.detectionDelayTime) = (Make("Cross", prefabs, 0, 0, 8, 8), 4, 10, 2);
        (detection.detectionLetterInterval, detection.crossingScorePenaltyAmount, detection.addAnotherCrossInterval) = (4, 2, 3);
        var sprites = new[] { new Sprite { name = "Exam Paper A" }, new Sprite { name = "Exam Paper B" } };
        // Each paper prefab takes the name of the sprite at the same index, so a placed clone's
        // name can be matched to a sprite.
        var paperPrefabs = sprites.Select(s => Make(s.name, prefabs, 0, 0)).ToArray();

        var score = Make("Score", canvas, 700, 550);
        var rightHand = Make("Right_Hand", canvas, 450, 250);
        rightHand.AddComponent<Animator>();
        var tip = Make("Pencil Tip", rightHand, 400, 300, 4, 4);
        // Only trigger colliders start overlap pairs in the stub's trigger pass, so the tip needs
        // this to report contacts.
        tip.GetComponent<Collider>().isTrigger = true;
        var writer = rightHand.AddComponent<RightHandManager>();
        (writer.pencilTipTransform, writer.pencilTipCollision, writer.pencilTipParticle) = ((RectTransform)tip.transform, tip.AddComponent<PencilTipCollision>(), tip.AddComponent<ParticleSystem>());
        (writer.letterTransform, writer.lettersParrent, writer.writingAudioSource) = ((RectTransform)letter.transform, letters.transform, rightHand.AddComponent<AudioSource>());
        (writer.sentence, writer.writeDelay, writer.scoreInterval) = ("The quick brown fox jumps over the lazy dog.", 0.3f, 2);
        (writer.scoreAnimator, writer.scoreText) = (score.AddComponent<Animator>(), score.AddComponent<TextMeshProUGUI>());

        var leftHand = Make("Left_Hand", canvas, 100, 100);
        var holder = leftHand.AddComponent<LeftHandPaperContrl>();
        (holder.paper, holder.canvas, holder.rotationSpeed, holder.leftHandAnimator) = (paper, canvas, 15, leftHand.AddComponent<Animator>());
        var arm = Make("Left_Arm", canvas, 0, 0).AddComponent<LeftHandArmRotation>();
        (arm.target, arm.speed) = (leftHand.transform, 5);
        var trail = Make("Trail", canvas, 300, 300).AddComponent<TrailMovement>();
        (trail.pencilTip, trail.followSpeed) = (tip, 5);
        var generator = Make("Paper Generator", null, 0, 0).AddComponent<PaperGenerator>();
        (generator.startAnimationPaper, generator.examPaperParent, generator.paperPrefabs, generator.paperSprites) = (Make("Start Paper", canvas, 400, 300), examPaperParent, paperPrefabs, sprites);
        generator.startAnimationPaper.AddComponent<Image>();

        var endMenu = Make("End Menu", canvas, 400, 300);
        // While the menu is off its children cannot be found by name, which is why Status reads
        // the score texts through the manager's fields.
        endMenu.SetActive(false);
        var badge = Make("New High Score", endMenu, 400, 350);
        var game = Make("Game", null, 0, 0);
        var manager = game.AddComponent<GameManager>();
        (manager.gameTime, manager.endGameMenu, manager.newHighScoreGobj, manager.disableTheseAtEnd) = (30, endMenu, badge, new[] { leftHand, rightHand });
        (manager.disableTheseObj, manager.enableTheseObj) = (new[] { badge }, new[] { endMenu });
        (manager.endScore, manager.highScoreText) = (Make("End Score", endMenu, 400, 300).AddComponent<TextMeshProUGUI>(), Make("High Score", endMenu, 400, 250).AddComponent<TextMeshProUGUI>());
        // This is the first AudioSource on Game, the one Status reports as the clock's tick.
        game.AddComponent<playTikTok>().tikTokAudio = game.AddComponent<AudioSource>();
        game.AddComponent<OpenURL>();
    }
}
