/*
 * Turns typed lines into engine actions: Run splits a line on spaces, looks the second word up by
 * name among live objects and dispatches on the first. Pointer commands and drags advance the
 * engine in FrameTime steps, so their effects land in those frames. Click only invokes the
 * button's listeners and leaves any frames to a later wait. Show prints one line per active object
 * in creation order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the host's part: a fresh engine with the three scenes, Menu loaded, and the typed commands
/// that run frames, press buttons, move the pointer, drag scroll views and print the screen.
/// </summary>
public class Host
{
    public const float FrameTime = 1 / 60f;

    public readonly Engine engine = new Engine();

    public Host()
    {
        Scenes.Register(engine);
        engine.Load("Menu");
    }

    public GameObject Find(string name) => engine.Objects.FirstOrDefault(o => o.name == name);

    public void Wait(float seconds)
    {
        // The frame count is rounded, so wait 0.5 runs 30 frames and a wait under half a frame
        // runs none.
        for (int i = 0; i < Math.Round(seconds / FrameTime); i++) engine.Frame(FrameTime);
    }

    public void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        GameObject target = words.Length > 1 ? Find(words[1]) : null;
        // Numbers parse with the invariant culture, so 0.5 works in any locale; a missing or
        // malformed word throws.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);

        if (words[0] == "wait") Wait(Number(1));
        else if (words[0] == "touch" || words[0] == "move" || words[0] == "release")
        {
            // touch and move hold the pointer at x, y, and release lifts it where it was. The
            // frame after makes a new touch visible: Pointer sets pressFrame to frame + 1, and
            // Frame increments frame first, so GetMouseButtonDown is true in that frame's Updates.
            engine.Pointer(words[0] != "release", words[0] == "release" ? Input.mousePosition : new Vector3(Number(1), Number(2), 0));
            engine.Frame(FrameTime);
        }
        else if (words[0] == "show") Console.Write(Show());
        else if (words[0] != "click" && words[0] != "drag") Console.WriteLine("unknown command " + words[0]);
        else if (target == null) Console.WriteLine("no " + words[1] + " in " + engine.scene);
        else if (words[0] == "click")
        {
            Button button = target.GetComponent<Button>();
            // A hidden or non-interactable button only prints a refusal; the listeners of a live
            // button run at once, outside any frame.
            if (button != null && button.interactable && target.activeInHierarchy) button.onClick.Invoke();
            else Console.WriteLine(words[1] + " can't be pressed");
        }
        else Drag(target.GetComponent<ScrollRect>(), Number(2));
    }

    /// <summary>
    /// Begins a drag on the scroll view, moves its content over six frames, holds still a frame and
    /// lets go.
    /// </summary>
    void Drag(ScrollRect scroll, float dx)
    {
        // The total offset is spread evenly: drag X 120 moves 20 per frame for six frames.
        var data = new PointerEventData { delta = new Vector2(dx / 6, 0) };
        foreach (IBeginDragHandler handler in scroll.GetComponents<IBeginDragHandler>()) handler.OnBeginDrag(data);
        for (int i = 0; i < 7; i++)
        {
            // The seventh call passes a zero delta, so the drag ends after a still frame.
            scroll.OnDrag(i < 6 ? data : new PointerEventData());
            engine.Frame(FrameTime);
        }
        foreach (IEndDragHandler handler in scroll.GetComponents<IEndDragHandler>()) handler.OnEndDrag(data);
    }

    public string Show()
    {
        // Adding 0 turns a rounded -0 into 0, so tiny negative values print as 0, not -0.
        string Round(float f) => (Math.Round(f, 2) + 0).ToString(CultureInfo.InvariantCulture);
        string text = "== " + engine.scene + " timeScale " + Round(Time.timeScale) + " volume " + Round(AudioListener.volume) + "\n";
        foreach (GameObject o in engine.Objects.Where(o => o.activeInHierarchy))
        {
            var parts = new List<string> { o.name };
            Text label = o.GetComponent<Text>();
            if (label != null && label.enabled) parts.Add("text \"" + label.text + "\"");
            Sprite sprite = o.GetComponent<SpriteRenderer>()?.sprite ?? o.GetComponent<Image>()?.sprite;
            if (sprite != null) parts.Add("sprite " + sprite.name);
            if (o.GetComponent<Button>() != null) parts.Add("button " + (o.GetComponent<Button>().interactable ? "on" : "off"));
            if (o.GetComponent<Animator>()?.state != null) parts.Add("state " + o.GetComponent<Animator>().state);
            Vector3 at = o.GetComponent<ScrollRect>()?.content.position ?? o.transform.position;
            Vector3 up = o.transform.up;
            // The angle is derived from the up vector, in degrees: up (0, 1) gives 0 and up (-1,
            // 0) gives 90.
            if (o.GetComponent<SpriteRenderer>() != null || o.GetComponent<ScrollRect>() != null)
                parts.Add("at (" + Round(at.x) + ", " + Round(at.y) + ") angle " + Round(MathF.Atan2(-up.x, up.y) * 180 / MathF.PI));
            if (o.GetComponent<SnapScrollElement>() != null) parts.Add("scale " + Round(o.transform.localScale.x));
            text += string.Join(" ", parts) + "\n";
        }
        return text;
    }
}
