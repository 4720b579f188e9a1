// The player's touches as typed commands: each runs against the live scene, then one frame passes
// (wait S runs S seconds of frames).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Turns each typed command into direct calls on the scene's UI components, and writes an echo,
/// complaints and screen reports to output.
/// </summary>
public class Commands
{
    readonly GameScene scene;
    readonly TextWriter output;

    public Commands(GameScene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
    }

    /// <summary>Runs one command line; false when the game should end.</summary>
    public bool Execute(string line)
    {
        // Splitting drops empty entries, so repeated spaces never yield empty words. A blank line
        // gives no words, and it is skipped with no echo and no frame.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return true;
        output.WriteLine("> " + line.Trim());
        switch (words[0])
        {
            case "quit":
                return false;
            case "wait":
                // The seconds are parsed with the invariant culture, so "1.5" reads the same in
                // every locale. A missing or non-numeric argument throws. This case returns here,
                // so the single Host.Step at the end is not added on top.
                Host.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                return !Host.QuitRequested;
            case "tap":
                Tap(string.Join(" ", words.Skip(1)));
                break;
            case "type":
                // Find takes the first active object with that exact name that has an InputField.
                // The text is set directly, so the words after the name are rejoined with single
                // spaces. A bare "type" throws on words[1].
                var field = Find<InputField>(words[1]);
                if (field == null) output.WriteLine("type: no input field " + words[1]);
                else field.text = string.Join(" ", words.Skip(2));
                break;
            case "down":
            case "drag":
            case "up":
                Pointer(words);
                break;
            case "back":
                Host.PressKey(KeyCode.Escape);
                break;
            case "answer":
                if (NativeDialog.Open == null) output.WriteLine("answer: no dialog is open");
                else if (!NativeDialog.Open.Answer(words.Length > 1 ? words[1] : "")) output.WriteLine("answer: not an answer to this dialog");
                break;
            case "screen":
                Screen();
                break;
            default:
                output.WriteLine("unknown command: " + words[0]);
                // Unknown commands return before Host.Step, so a mistyped command costs no frame.
                return true;
        }
        // Every handled command except quit and wait reaches this point, so exactly one frame
        // passes after it. A quit requested during that frame ends the loop.
        Host.Step();
        return !Host.QuitRequested;
    }

    static IEnumerable<GameObject> Active(string name)
    {
        // Names must match exactly, and objects that are inactive in the hierarchy never match.
        // Templates under the inactive prefab holder are therefore always excluded.
        return Host.AllObjects.Where(go => go.name == name && go.activeInHierarchy);
    }

    static T Find<T>(string name) where T : Component
    {
        // Objects that lack a T are skipped, so an earlier object with the same name cannot hide a
        // later one that has the component.
        return Active(name).Select(go => go.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    /// <summary>A touch lands only on an active, interactable control with no blocking CanvasGroup above.</summary>
    static bool Tappable(Selectable s)
    {
        if (!s.isActiveAndEnabled || !s.interactable) return false;
        // This walks from the control itself up to the root. Any CanvasGroup with interactable
        // false blocks the control, including one on the control's own object. Only interactable
        // is checked, not alpha or blocksRaycasts.
        for (Transform t = s.transform; t != null; t = t.parent)
        {
            var group = t.GetComponent<CanvasGroup>();
            if (group != null && !group.interactable) return false;
        }
        return true;
    }

    void Tap(string name)
    {
        // The first Selectable that can be tapped wins, so a disabled duplicate name does not
        // shadow an active control.
        var target = Active(name).Select(go => go.GetComponent<Selectable>()).FirstOrDefault(s => s != null && Tappable(s));
        // The click is delivered straight to the control with a fresh PointerEventData and no
        // raycast. Overlapping graphics therefore never intercept it.
        if (target is IPointerClickHandler click) click.OnPointerClick(new PointerEventData());
        else output.WriteLine("tap: nothing to tap named " + name);
    }

    void Pointer(string[] words)
    {
        // Unlike tap, this takes the first active object with that name whatever its components or
        // CanvasGroups.
        var go = Active(words[1]).FirstOrDefault();
        if (go == null) { output.WriteLine(words[0] + ": nothing active named " + words[1]); return; }
        var data = new PointerEventData();
        // "up" carries no coordinates, so its optional id is the third word. "down" and "drag"
        // have X and Y there, and their id comes fifth. For example, "drag joystick 300 250 1"
        // gives position (300, 250) and pointerId 1, and "up joystick 1" gives pointerId 1.
        int idAt = words[0] == "up" ? 2 : 4;
        if (words[0] != "up") data.position = new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
        // Without an id, pointerId keeps the value a new PointerEventData starts with.
        if (words.Length > idAt) data.pointerId = int.Parse(words[idAt]);
        // Every MonoBehaviour on that one object gets the event; children are not searched.
        foreach (var c in go.GetComponents<MonoBehaviour>())
        {
            if (words[0] == "down" && c is IPointerDownHandler d) d.OnPointerDown(data);
            if (words[0] == "drag" && c is IDragHandler g) g.OnDrag(data);
            if (words[0] == "up" && c is IPointerUpHandler u) u.OnPointerUp(data);
        }
    }

    /// <summary>The active panels with their visible texts and tappable names.</summary>
    void Screen()
    {
        output.WriteLine("screen at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s:");
        // Only direct children of the canvas count as panels, visited in hierarchy order.
        foreach (Transform panel in scene.canvas)
        {
            if (!panel.gameObject.activeInHierarchy) continue;
            var group = panel.GetComponent<CanvasGroup>();
            // Alpha is printed only below 0.99, so panels that are fading in or out show their
            // current alpha.
            output.WriteLine("  [" + panel.name + "]" + (group != null && group.alpha < 0.99f ? " alpha " + group.alpha.ToString("0.00", CultureInfo.InvariantCulture) : ""));
            var texts = panel.GetComponentsInChildren<TMP_Text>().Where(t => t.text != "").Select(t => t.name + ": " + t.text);
            foreach (var text in texts) output.WriteLine("    " + text);
            foreach (var image in panel.GetComponentsInChildren<Image>().Where(i => i.name == "difficultyImage" && i.sprite != null))
                output.WriteLine("    difficultyImage: " + image.sprite.name);
            // InputFields are left out of the tap list and listed under "type" instead. Toggles
            // show their on or off state.
            var taps = panel.GetComponentsInChildren<Selectable>().Where(s => Tappable(s) && !(s is InputField))
                .Select(s => s is Toggle t ? s.name + (t.isOn ? "(on)" : "(off)") : s.name);
            output.WriteLine("    tap: " + string.Join(", ", taps));
            var player = scene.controller.playerAllReferences;
            // The snake line appears only on the game panel while the player's head is active.
            if (panel.gameObject == scene.gameUi.game_Gui.thisPanel && player.snakeHead.gameObject.activeInHierarchy)
            {
                Vector3 at = player.snakeHead.position, heading = player.snakeHead.forward;
                // Atan2(x, z) measures the heading from +z toward +x, so a forward of (1, 0, 0)
                // prints 90 deg. Position prints x and z rounded to whole units; y is dropped.
                output.WriteLine("    your snake (" + player.name + "): at " + at.x.ToString("0", CultureInfo.InvariantCulture) + ", " + at.z.ToString("0", CultureInfo.InvariantCulture)
                    + " heading " + (Mathf.Atan2(heading.x, heading.z) * Mathf.Rad2Deg).ToString("0", CultureInfo.InvariantCulture) + " deg, speed " + player.ReturnSpeed()
                    + (player.snakeHeadParticle.isPlaying ? ", glowing" : ""));
            }
            var inputs = panel.GetComponentsInChildren<InputField>().Select(f => f.name + " \"" + f.text + "\"");
            if (inputs.Any()) output.WriteLine("    type: " + string.Join(", ", inputs));
        }
    }
}
