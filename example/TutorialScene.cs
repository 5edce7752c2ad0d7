// Plays the host's part for the tutorial scene, which is not part of this project: it builds the
// scene as the scene file would, wires its buttons and sends it the lines typed on standard input.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TutorialScene {

    public readonly Dictionary<string, GameObject> objects = new();
    private readonly Dictionary<string, Action> buttons;

    /// <summary>
    /// Builds the object tree in a fixed order: the script object, then the controller, then one
    /// object per marked controller field. Only after that can the steps below find their objects
    /// by name. Each later step looks up names the field loop must already have made, so a renamed
    /// or missing controller field makes that lookup throw KeyNotFoundException.
    /// </summary>
    public TutorialScene() {
        Make("script").AddComponent(typeof(TutorialScript));
        TutorialController controller = (TutorialController)Make("controller").AddComponent(typeof(TutorialController));
        // Only non-public instance fields marked SerializeField are filled; public fields and
        // unmarked fields are left as they are.
        foreach (FieldInfo field in typeof(TutorialController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic)) {
            if (!field.IsDefined(typeof(SerializeField))) continue;
            if (!field.FieldType.IsArray) {
                field.SetValue(controller, Make(field.Name));
                continue;
            }
            // Array length comes from the field name: tutTexts gets 15, tutCards gets 4, and any
            // other array, such as baseImages, gets 8.
            Array items = Array.CreateInstance(field.FieldType.GetElementType(), field.Name == "tutTexts" ? 15 : field.Name == "tutCards" ? 4 : 8);
            for (int i = 0; i < items.Length; i++) {
                // baseImages gets Sprites named bases0 to bases7, which are not added to objects.
                // Every other array gets new objects named after the field plus the index, such as
                // tutCards2.
                items.SetValue(field.Name == "baseImages" ? new Sprite { name = "bases" + i } : Make(field.Name + i), i);
            }
            field.SetValue(controller, items);
        }
        // Pages read "Tutorial page 1" to "Tutorial page 15", and only tutTexts0 starts active.
        for (int i = 0; i < 15; i++) {
            Add<Text>("tutTexts" + i).text = "Tutorial page " + (i + 1);
            objects["tutTexts" + i].SetActive(i == 0);
        }
        for (int i = 0; i < 4; i++) Add<Image>("tutCards" + i).color = Color.grey;
        foreach (string name in new[] { "result", "hittext", "status" }) Add<Text>(name).text = "";
        // The field starts with a SpriteRenderer but no sprite, so Show lists it by name alone
        // until a sprite is set.
        Add<SpriteRenderer>("field");
        ((DraggableTut)Make("card").AddComponent(typeof(DraggableTut))).tutController = controller.gameObject;

        foreach (string name in "tutNextButton1 tutPrevButton1 tutNextButton2 tutPrevButton2 innButton".Split(' ')) {
            // name[^1] is the last character, so tutPrevButton2 goes under tutPanel2 and innButton
            // goes under innPanel. Hiding a panel then hides its buttons through
            // activeInHierarchy.
            objects[name].transform.SetParent(objects[name.StartsWith("inn") ? "innPanel" : "tutPanel" + name[^1]].transform);
        }
        // Hiding tutPanel2 and innPanel here also hides the buttons parented to them above.
        foreach (string name in "tutPrevButton1 tutPanel2 panel result button2 hittext hitzone1 hitzone2 hitcontinue next innPanel".Split(' ')) {
            objects[name].SetActive(false);
        }

        buttons = new Dictionary<string, Action> {
            ["tutNextButton1"] = controller.nextStep, ["tutNextButton2"] = controller.nextStep,
            ["tutPrevButton1"] = controller.backStep, ["tutPrevButton2"] = controller.backStep,
            ["button2"] = controller.OnHit, ["hitcontinue"] = controller.runBases,
            ["next"] = controller.advanceInning, ["innButton"] = controller.closeInnPanel
        };
    }

    /// <summary>
    /// Registers the new object under its name, replacing any earlier entry with the same name.
    /// </summary>
    private GameObject Make(string name) {
        return objects[name] = new GameObject(name);
    }

    private T Add<T>(string name) where T : Component {
        return (T)objects[name].AddComponent(typeof(T));
    }

    /// <summary>
    /// Gives null both for unknown names and for objects that are hidden directly or under an
    /// inactive parent.
    /// </summary>
    private GameObject Shown(string name) {
        return objects.TryGetValue(name, out GameObject obj) && obj.activeInHierarchy ? obj : null;
    }

    // Runs one input line: "click NAME", "drag CARD TARGET", "save" or "load".
    public void Run(string line) {
        // Dropping empty entries lets extra spaces between words pass.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A card is found only for a three-word drag whose source is shown and carries a
        // DraggableTut. The target is looked up only when such a card exists.
        DraggableTut card = words.Length == 3 && words[0] == "drag" ? Shown(words[1])?.GetComponent<DraggableTut>() : null;
        GameObject target = card != null ? Shown(words[2]) : null;
        // A click needs exactly two words, a known button and that button shown. At start, "click
        // tutPrevButton1" does nothing because that button is hidden.
        if (words.Length == 2 && words[0] == "click" && buttons.ContainsKey(words[1]) && Shown(words[1]) != null) {
            buttons[words[1]]();
        }
        else if (target != null && target.GetComponent<DraggableTut>() == null) {
            // The end of the drag parents the card under pointerEnter. The position stays at zero,
            // since none is set.
            PointerEventData pointer = new PointerEventData { pointerEnter = target };
            card.OnBeginDrag(pointer);
            card.OnDrag(pointer);
            card.OnEndDrag(pointer);
        }
        else if (line.Trim() == "save") {
            // Save and load compare the whole trimmed line, so "save now" falls through to the
            // last branch.
            TutorialScript.control.Save();
        }
        else if (line.Trim() == "load") {
            TutorialScript.control.Load();
        }
        else {
            // Anything unmatched is echoed, including a click on a hidden button or a drag onto
            // another card.
            Console.WriteLine("Nothing done: " + line);
        }
    }

    // Lists each object shown, then draws TutorialScript's HUD as Unity does each frame.
    public void Show() {
        foreach (GameObject obj in objects.Values) {
            if (!obj.activeInHierarchy) continue;
            // Checks Text first, then the sprite name, then the Image colour. An empty Text still
            // counts, so it prints as "result: ".
            string shown = obj.GetComponent<Text>()?.text ?? obj.GetComponent<SpriteRenderer>()?.sprite?.name ?? obj.GetComponent<Image>()?.color.ToString();
            // childCount counts hidden children too, so tutPanel1 prints "children: 2" even while
            // tutPrevButton1 is hidden.
            if (shown == null && obj.transform.childCount > 0) shown = "children: " + obj.transform.childCount;
            Console.WriteLine(shown == null ? obj.name : obj.name + ": " + shown);
        }
        // Needs TutorialScript to declare a non-public instance OnGUI. Otherwise GetMethod gives
        // null and the Invoke call throws.
        typeof(TutorialScript).GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(TutorialScript.control, null);
    }

    public static void Main() {
        TutorialScene scene = new TutorialScene();
        scene.Show();
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine()) {
            scene.Run(line);
            // The controller stops counting as active once it is hidden or destroyed. Either case
            // ends the loop before the next Show.
            if (!scene.objects["controller"].activeInHierarchy) {
                Console.WriteLine("The tutorial has ended.");
                return;
            }
            Console.WriteLine("--");
            scene.Show();
        }
    }
}
