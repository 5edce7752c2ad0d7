/*
 * Drives TutorialScene with the same input lines the console example reads, then checks what is
 * shown, along with texts, colours, sprite names and parents. Play builds a fresh scene and
 * replays a prefix of the tour plus extra lines, Shown asserts visibility for each name, and Get
 * fetches a component. Each test builds new scenes rather than clearing old ones, so earlier
 * objects stay in the stub engine's static scene list until a scene load destroys them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// One class: the tests share the engine's scene and TutorialScript.control, so they run in turn.
public class TutorialTests {

    // The tutorial as typed into the example, up to the inning panel closed on step 7.
    static readonly string[] tour = {
        "click tutNextButton1", "click tutNextButton1", "drag card plPanel", "click tutNextButton2",
        "click tutNextButton2", "click button2", "click hitcontinue", "click next", "click innButton"
    };

    /// <summary>
    /// For example, Play(2, "drag card field") runs the two tutNextButton1 clicks and then the
    /// drag.
    /// </summary>
    static TutorialScene Play(int lines, params string[] more) {
        TutorialScene scene = new TutorialScene();
        foreach (string line in tour.Take(lines).Concat(more)) scene.Run(line);
        return scene;
    }

    static void Shown(TutorialScene scene, bool shown, params string[] names) {
        // The object name is the assertion message, so a failure reports which object was wrong.
        foreach (string name in names) Assert.True(scene.objects[name].activeInHierarchy == shown, name);
    }

    static T Get<T>(TutorialScene scene, string name) where T : Component {
        return scene.objects[name].GetComponent<T>();
    }

    [Fact]
    public void Paging() {
        // After next, next, prev, the second page is shown with both buttons. One more prev
        // returns to the first page and hides prev again.
        TutorialScene scene = Play(2, "click tutPrevButton1");
        Shown(scene, true, "tutTexts1", "tutPrevButton1", "tutNextButton1");
        scene.Run("click tutPrevButton1");
        Shown(scene, true, "tutTexts0");
        Shown(scene, false, "tutTexts1", "tutPrevButton1");
        Shown(Play(4, "click tutPrevButton2"), false, "tutPrevButton2");
        // A prev click must stay hidden both right after entering panel 2 and after the inning
        // panel closes.
        Shown(Play(9, "click tutNextButton2", "click tutPrevButton2"), false, "tutPrevButton2");
    }

    [Fact]
    public void Pitch() {
        // A drop on plPanel before any page is turned leaves the result hidden.
        Shown(Play(0, "drag card plPanel"), false, "result");
        TutorialScene scene = Play(2, "drag card field");
        Shown(scene, false, "result");
        DraggableTut card = Get<DraggableTut>(scene, "card");
        // With no pointerEnter, OnEndDrag puts the card back under the parent saved by
        // OnBeginDrag. Here that is field, from the previous drag.
        PointerEventData nowhere = new PointerEventData();
        card.OnBeginDrag(nowhere);
        card.OnEndDrag(nowhere);
        Assert.Same(scene.objects["field"].transform, card.transform.parent);

        // The drop onto plPanel shows "Hit!" and moves to panel 2 at page four.
        scene.Run("drag card plPanel");
        Assert.Equal("Hit!", Get<Text>(scene, "result").text);
        Shown(scene, true, "result", "button2", "tutPanel2", "tutTexts3");
        Shown(scene, false, "tutTexts2", "tutPanel1");
    }

    [Fact]
    public void HitAndCardDrags() {
        // Clicking button2 before paging through panel 2 leaves hitzone1 hidden.
        Shown(Play(3, "click button2"), false, "hitzone1");
        TutorialScene scene = Play(6);
        Shown(scene, true, "hitzone1", "hitcontinue", "tutTexts6");
        // Each card must be white when dragged while the next one is still grey. Four drops put
        // four children under hitzone1.
        for (int k = 0; k < 4; k++) {
            Assert.Equal(Color.white, Get<Image>(scene, "tutCards" + k).color);
            if (k < 3) Assert.Equal(Color.grey, Get<Image>(scene, "tutCards" + (k + 1)).color);
            scene.Run("drag tutCards" + k + " hitzone1");
        }
        Assert.Equal(4, scene.objects["hitzone1"].transform.childCount);
        // A missed drop onto field before the pitch must not stop the first card drop from
        // enabling tutCards1.
        scene = Play(2, "drag card field", "drag card plPanel", "click tutNextButton2", "click tutNextButton2", "click button2", "drag tutCards0 hitzone1");
        Assert.Equal(Color.white, Get<Image>(scene, "tutCards1").color);
    }

    [Fact]
    public void RunBases() {
        TutorialScene scene = Play(7);
        Assert.Equal("Double", Get<Text>(scene, "hittext").text);
        // bases2 is the third sprite the scene made for baseImages.
        Assert.Equal("bases2", Get<SpriteRenderer>(scene, "field").sprite.name);
        Shown(scene, true, "tutTexts7", "next", "hittext");
        Shown(scene, false, "hitcontinue");
    }

    [Fact]
    public void Inning() {
        TutorialScene scene = Play(8);
        Shown(scene, true, "innButton");
        scene.Run("click innButton");
        Shown(scene, false, "innPanel");
        Shown(scene, true, "tutPanel1");
    }

    [Fact]
    public void EndKeepsTutorialScript() {
        // Nine tour lines plus seven next clicks reach tutTexts14, the last of the 15 pages. One
        // more click hides or destroys the controller.
        TutorialScene scene = Play(9, Enumerable.Repeat("click tutNextButton2", 7).ToArray());
        Shown(scene, true, "tutTexts14");
        scene.Run("click tutNextButton2");
        Shown(scene, false, "controller");
        TutorialScript control = TutorialScript.control;
        Assert.True(control.gameObject.activeInHierarchy);

        control.health = 42;
        // A second scene's new script object must end up hidden, while control keeps the same
        // instance and its health.
        Shown(new TutorialScene(), false, "script");
        Assert.Same(control, TutorialScript.control);
        Assert.Equal(42, control.health);
    }

    [Fact]
    public void PlayerData() {
        string folder = Directory.CreateTempSubdirectory().FullName;
        // The stub reads this variable for persistentDataPath, so the save goes to a fresh
        // temporary folder.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", folder);
        TutorialScene scene = new TutorialScene();
        TutorialScript control = TutorialScript.control;
        (control.health, control.experience) = (80, 12);
        scene.Run("save");
        (control.health, control.experience) = (1, 2);
        scene.Run("load");
        Assert.Equal((80f, 12f), (control.health, control.experience));

        // With the file gone, a load must leave the current health alone.
        File.Delete(Path.Combine(folder, "playerInfo.dat"));
        control.health = 5;
        scene.Run("load");
        Assert.Equal(5, control.health);

        StringWriter output = new StringWriter();
        // Redirects console output for the rest of the run, so Show's GUI.Label lines can be
        // searched.
        Console.SetOut(output);
        scene.Show();
        Assert.Contains("Health: 5\nExperience: 12\n", output.ToString());
    }
}
