// The start: loads the first scene and plays the game, in real time, from commands typed one per
// line, as a person and the phone's native side would give them (see the README).
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;

static class Program
{
    static readonly Stopwatch clock = Stopwatch.StartNew();
    static long lastFrame;
    static bool paused;

    /// <summary>
    /// Unhandled command errors never end the loop; only end of input or the word quit stops it,
    /// and the preferences are then saved.
    /// </summary>
    static void Main()
    {
        // The internet check asks this machine unless a setting points it elsewhere.
        SystemMessaging.internetCheckAddress = Environment.GetEnvironmentVariable("DRESSUP_CHECK_URL") ?? "http://127.0.0.1:9/";
        // Register hands each scene builder to Host under the names "Loading" and "Soba", so it
        // has to come before LoadScene asks for one of them by name.
        Scenes.Register();
        Host.LoadScene("Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Blank lines and lines starting with # are skipped without being echoed; every other
            // line is echoed with "> " so the output shows each command before what it printed.
            if (line.Length == 0 || line.StartsWith("#")) continue;
            Console.WriteLine("> " + line);
            if (line == "quit") break;
            try
            {
                // Splitting on single spaces and then dropping the empty words lets commands be
                // written with several spaces between words.
                Run(line.Split(' ').Where(w => w.Length > 0).ToArray());
            }
            catch (Exception e)
            {
                // An exception ends only the current command: its message is printed and reading
                // goes on, while frames the command already ran stay run.
                Console.WriteLine("error: " + e.Message);
            }
        }
        // Unity writes the preferences when the game ends.
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same under any machine locale; text that is not a
    /// number throws, and Main reports it as an error.
    /// </summary>
    static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

    static void Run(string[] words)
    {
        // Everything after the command word, joined with single spaces, so "tap Interfejs splash
        // ekran_1" gives the object name "Interfejs splash ekran_1".
        string rest = string.Join(" ", words.Skip(1));
        switch (words[0])
        {
            case "tap":
                // A tap is a drag by nothing in zero steps: a press frame, a release frame and a
                // frame with nothing held.
                Drag(Point(rest), Vector3.zero, 0);
                break;
            case "drag":
                // drag NAME DX DY: the last two words are the offset and the words between give
                // the name; "drag Item lista_0 0 -200" moves by (0, -200) in max(5, ceil(200 / 8))
                // = 25 steps.
                Vector3 by = new Vector3(Number(words[words.Length - 2]), Number(words[words.Length - 1]), 0);
                Drag(Point(string.Join(" ", words.Skip(1).Take(words.Length - 3))), by, Steps(by));
                break;
            case "pinch":
                // pinch D moves the fingers apart by D in all, half each way; "pinch 100" takes
                // them from 150 px apart to 250, and a negative D brings them together.
                float spread = Number(words[1]) / 2;
                Fingers(new Vector3(-spread, 0, 0), new Vector3(spread, 0, 0));
                break;
            case "pan":
                Vector3 move = new Vector3(Number(words[1]), Number(words[2]), 0);
                Fingers(move, move);
                break;
            case "wait":
                // The seconds become a frame count at the current deltaTime: with 0.02, "wait 1"
                // runs 50 frames, and zero or a negative time runs none.
                for (int i = (int)Math.Round(Number(words[1]) / Time.deltaTime); i > 0; i--) Frame();
                break;
            case "send":
                Send(words.Skip(1).ToArray());
                Frame();
                break;
            case "pause":
            case "resume":
                // Only the word pause sets the flag; resume clears it, and Frame reads it to skip
                // the game's frame.
                paused = words[0] == "pause";
                Host.Pause(paused);
                Frame();
                break;
            case "back":
                // The phone's back key, pressed and released within one frame.
                Host.KeyUp(KeyCode.Escape);
                Frame();
                Host.KeyUp(KeyCode.None);
                break;
            case "orientation":
                // Any word other than left turns the device to landscape right.
                Host.Orientation(words[1] == "left" ? DeviceOrientation.LandscapeLeft : DeviceOrientation.LandscapeRight);
                Frame();
                break;
            case "show":
                Console.WriteLine(Describe(Find(rest)));
                break;
            default:
                Console.WriteLine("error: unknown command " + words[0]);
                break;
        }
    }

    /// <summary>One frame of the game, then a sleep to keep it in real time. While the game is
    /// paused, time passes without frames.</summary>
    static void Frame()
    {
        if (!paused) Host.Frame();
        // Milliseconds left until one deltaTime has passed since the last frame ended: with
        // deltaTime 0.02 and 5 ms already spent, wait is 15. The sleep is capped at one frame's
        // length, and nothing is slept when the frame ran long.
        long wait = lastFrame + (long)(Time.deltaTime * 1000) - clock.ElapsedMilliseconds;
        if (wait > 0) Thread.Sleep((int)Math.Min(wait, Time.deltaTime * 1000));
        // Taken after the sleep, so the time a command spends between frames, such as finding
        // objects, counts against the next frame's wait.
        lastFrame = clock.ElapsedMilliseconds;
    }

    /// <summary>
    /// One step per 8 px along the longer axis, at least 5: (30, -100) gives ceil(100 / 8) = 13
    /// steps, and (10, 0) gives ceil(1.25) = 2, raised to 5.
    /// </summary>
    static int Steps(Vector3 by) { return Math.Max(5, (int)Math.Ceiling(Math.Max(Math.Abs(by.x), Math.Abs(by.y)) / 8)); }

    /// <summary>Press at the point, move by the given pixels over the steps, release.</summary>
    static void Drag(Vector3 from, Vector3 by, int steps)
    {
        // The press has a frame of its own, so the game sees the button go down at the start point
        // before any move.
        Host.Mouse(from, true, true, false);
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            // by * i / steps spaces the moves evenly, and the last one, at i equal to steps, lands
            // exactly on from + by.
            Host.Mouse(from + by * i / steps, false, true, false);
            Frame();
        }
        Host.Mouse(from + by, false, false, true);
        Frame();
        // A final frame with nothing held leaves the mouse released before the next command
        // starts.
        Host.Mouse(from + by, false, false, false);
        Frame();
    }

    /// <summary>Two fingers 150 px apart about the screen's middle, each moving by its own
    /// offset.</summary>
    static void Fingers(Vector3 first, Vector3 second)
    {
        Vector3 middle = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Vector3 a = middle - new Vector3(75, 0, 0), b = middle + new Vector3(75, 0, 0);
        // Steps come from the longer of the two offsets, so neither finger moves more than 8 px
        // along an axis in one frame.
        int steps = Steps(first.magnitude > second.magnitude ? first : second);
        // Finger ids 0 and 1 stay the same through Began, Moved and Ended, which lets the game
        // follow each finger across frames.
        Host.Touches(Finger(0, a, Vector3.zero, TouchPhase.Began), Finger(1, b, Vector3.zero, TouchPhase.Began));
        Frame();
        for (int i = 1; i <= steps; i++)
        {
            // Each Moved touch reports offset / steps as its delta, which matches how far its
            // position changed since the previous frame.
            Host.Touches(Finger(0, a + first * i / steps, first / steps, TouchPhase.Moved), Finger(1, b + second * i / steps, second / steps, TouchPhase.Moved));
            Frame();
        }
        Host.Touches(Finger(0, a + first, Vector3.zero, TouchPhase.Ended), Finger(1, b + second, Vector3.zero, TouchPhase.Ended));
        Frame();
        // A frame with no touches at all, after the Ended one, closes the gesture.
        Host.Touches();
        Frame();
    }

    static Touch Finger(int id, Vector3 position, Vector3 delta, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = position, deltaPosition = delta, deltaTime = Time.deltaTime, phase = phase };
    }

    /// <summary>An object by name, active ones first, or by a path such as "item0_1/BUY".</summary>
    static GameObject Find(string name)
    {
        // Splitting only at the first '/' keeps the rest whole: "item0_1/BUY" gives "item0_1" and
        // "BUY", and a deeper rest goes to transform.Find as a path.
        string[] path = name.Split(new[] { '/' }, 2);
        // Of several objects with the same name, active ones come first; since OrderBy keeps ties
        // in order, the earliest in Host.Objects wins.
        GameObject go = Host.Objects.Where(o => o.name == path[0]).OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        // The child is looked up only under the object chosen first; when it is missing there, go
        // becomes null and the lookup fails with "no object".
        if (go != null && path.Length > 1) go = go.transform.Find(path[1]) != null ? go.transform.Find(path[1]).gameObject : null;
        if (go == null) throw new ArgumentException("no object " + name);
        return go;
    }

    /// <summary>The screen point at which the camera that sees the object reaches it with a
    /// ray.</summary>
    static Vector3 Point(string name)
    {
        GameObject go = Find(name);
        Collider collider = go.GetComponent<Collider>();
        Vector3 center = collider != null ? collider.bounds.center : go.transform.position;
        // Each enabled camera on an active object is tried in Host.Objects order, and the first
        // that reaches the object gives the point.
        foreach (Camera camera in Host.Objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).Where(c => c != null && c.enabled))
        {
            Vector3 screen = camera.WorldToScreenPoint(center);
            RaycastHit hit;
            // The point must lie in front of the camera and on the screen, and a ray through it,
            // hitting only the object's layer, must strike the object itself first; objects on
            // other layers never block it.
            if (screen.z > 0 && screen.x >= 0 && screen.x <= Screen.width && screen.y >= 0 && screen.y <= Screen.height
                && Physics.Raycast(camera.ScreenPointToRay(screen), out hit, Mathf.Infinity, 1 << go.layer) && hit.collider.gameObject == go)
                return new Vector3(screen.x, screen.y, 0);
        }
        throw new ArgumentException("no camera reaches " + name);
    }

    /// <summary>send NAME METHOD [ARG]: the longest leading words that name an object.</summary>
    static void Send(string[] words)
    {
        // Longest name first, always leaving a word for the method: for "send Claim money_2 METHOD
        // x" k = 3 fails, and k = 2 finds "Claim money_2", with METHOD as the method and x as the
        // argument.
        for (int k = words.Length - 1; k > 0; k--)
        {
            string name = string.Join(" ", words.Take(k));
            if (!Host.Objects.Any(o => o.name == name)) continue;
            // With nothing after the method word, the argument is null.
            string arg = words.Length > k + 1 ? string.Join(" ", words.Skip(k + 1)) : null;
            Find(name).SendMessage(words[k], arg);
            return;
        }
        // Also reached when only one word follows send, since k then never reaches 1.
        throw new ArgumentException("no object in " + string.Join(" ", words));
    }

    static string Describe(GameObject go)
    {
        string text = go.name + ": " + (go.activeInHierarchy ? "active" : "inactive");
        TextMesh mesh = go.GetComponent<TextMesh>();
        // Newlines are escaped to keep the description on one line, and four decimals show each
        // 0.9 shrink that AdjustFontSize makes to characterSize.
        if (mesh != null) text += " text \"" + mesh.text.Replace("\n", "\\n") + "\" size " + mesh.characterSize.ToString("0.0000", CultureInfo.InvariantCulture);
        GUIText gui = go.GetComponent<GUIText>();
        if (gui != null) text += " text \"" + gui.text.Replace("\n", "\\n") + "\"";
        Renderer renderer = go.GetComponent<Renderer>();
        if (renderer != null)
        {
            text += " renderer " + (renderer.enabled ? "on" : "off") + " material " + renderer.material.name + " color " + renderer.material.color;
            if (renderer.material.mainTexture != null) text += " texture " + renderer.material.mainTexture.name;
            if (renderer is SpriteRenderer) text += " sprite " + ((SpriteRenderer)renderer).sprite.name;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider != null) text += " collider " + (collider.enabled ? "on" : "off");
        Animation animation = go.GetComponent<Animation>();
        if (animation != null) text += " animation " + (animation.isPlaying ? "playing" : "stopped");
        Animator animator = go.GetComponent<Animator>();
        // An animator with no current state prints as idle.
        if (animator != null) text += " animator " + (animator.currentState ?? "idle");
        Camera camera = go.GetComponent<Camera>();
        // The field of view is printed only for perspective cameras.
        if (camera != null && !camera.orthographic) text += " fov " + camera.fieldOfView.ToString("0.00", CultureInfo.InvariantCulture);
        return text + " position " + go.transform.position + " scale " + go.transform.localScale + " rotation " + go.transform.rotation;
    }
}
