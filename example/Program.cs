/*
 * The console host: does the engine's part for a person. It loads the scene, runs frames at 60 fps,
 * turns typed commands into input and prints what the screen would show. It holds no game rules.
 *   dotnet run --project example -- [--seed N] [--platform Android]
 * Commands, one a line: tap, drag DX, wait S, press NAME, key K, show.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Commands run through Run; Main prints the screen, or Run's error text, after each one.
/// </summary>
public static class Program
{
    /// <summary>
    /// Every frame the host runs advances by this fixed step, about 0.0167 s, so wait 1 becomes
    /// Math.Round(60) = 60 frames.
    /// </summary>
    public const float FrameTime = 1f / 60f;

    // GameLogicDash turns the column by 0.55° for each pixel of drag, and a piece spans 22.5°.
    public const float PieceDrag = 22.5f / 0.55f;

    /// <summary>
    /// Computed once, when the class is first used, from the screen size at that moment; tap
    /// presses here and drag starts here.
    /// </summary>
    private static readonly Vector3 screenCenter = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);

    public static void Main(string[] args)
    {
        // The bound i + 1 < args.Length makes every flag need a value after it, so a trailing flag
        // is dropped; other words are skipped. A bad seed or platform name throws from int.Parse
        // or Enum.Parse.
        for (int i = 0; i + 1 < args.Length; i++)
        {
            if (args[i] == "--seed")
            {
                // Seeding comes before GameScene.Load, so random draws made while the scene wakes
                // and plays follow the given seed.
                UnityEngine.Random.InitState(int.Parse(args[i + 1]));
            }
            else if (args[i] == "--platform")
            {
                // Set before the scene is built, so a component that reads Application.platform
                // while waking sees the chosen value.
                Application.platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
            }
        }
        GameScene.Load();
        // One frame runs before the first print, so the opening screen shows the scene after its
        // first update.
        Engine.RunFrame(FrameTime);
        Console.WriteLine(Show());
        string line;
        // ReadLine returns null at end of input, which ends the program; blank lines are skipped.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length > 0)
            {
                Console.WriteLine(Run(line) ?? Show());
            }
        }
    }

    // Runs one command and returns null, or says what is wrong with it.
    public static string Run(string command)
    {
        // Splits into the command word and everything after it, which is trimmed because it can
        // keep extra spaces. A command with no words would leave words empty, which is why Main
        // passes only non-blank lines.
        string[] words = command.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string argument = words.Length > 1 ? words[1].Trim() : "";
        float number;
        switch (words[0])
        {
            case "tap":
                // Press and release land on consecutive frames at the same point.
                Frame(true, screenCenter);
                Frame(false, screenCenter);
                return null;
            case "drag":
                // Invariant culture makes a dot the decimal point whatever the locale.
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return "usage: drag DX (pixels, positive to the right)";
                }
                // Seven held frames step the pointer out in sixths, then one released frame ends
                // at the full offset: drag 60 holds at 0, 10, 20, 30, 40, 50, 60 and releases at
                // 60.
                for (int i = 0; i <= 6; i++)
                {
                    Frame(true, screenCenter + new Vector3(number * i / 6f, 0f, 0f));
                }
                Frame(false, screenCenter + new Vector3(number, 0f, 0f));
                return null;
            case "wait":
                if (!float.TryParse(argument, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                {
                    return "usage: wait S (seconds)";
                }
                // wait 0.5 runs 30 frames; wait 0.005 rounds to 0 and, like zero or negative
                // times, runs none.
                for (int i = 0; i < Math.Round(number / FrameTime); i++)
                {
                    Engine.RunFrame(FrameTime);
                }
                return null;
            case "press":
                // GameObject.Find only sees active objects, so a hidden button reports as missing.
                Button button = GameObject.Find(argument)?.GetComponent<Button>();
                if (button == null)
                {
                    return "no active button named '" + argument + "'";
                }
                // One frame follows the click, so anything it starts has advanced before the
                // screen prints.
                button.onClick.Invoke();
                Engine.RunFrame(FrameTime);
                return null;
            case "key":
                // Enum.TryParse matches KeyCode names case-sensitively and also accepts a numeric
                // value.
                if (!Enum.TryParse(argument, out KeyCode key))
                {
                    return "unknown key '" + argument + "'";
                }
                Input.PressKey(key);
                Engine.RunFrame(FrameTime);
                return null;
            case "show":
                return null;
            default:
                return "commands: tap, drag DX, wait S, press NAME, key K, show";
        }
    }

    public static string Show()
    {
        StringBuilder screen = new StringBuilder();
        // A fillAmount of 0.42 prints as 42%. ProgressBar must be active, since its Find result is
        // used without a null check, while a label TextOf cannot find prints as empty.
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "state {0} | score {1} | best {2} | stage {3} -> {4} | progress {5:0}%",
            TheGame.Instance.CurrentState, TextOf("Score"), PlayerPrefs.GetInt(GameConstants.best_score_dashmode),
            TextOf("CurrentStage"), TextOf("TargetStage"), GameObject.Find("ProgressBar").GetComponent<Image>().fillAmount * 100f));
        if (Visible("StartPanel"))
        {
            screen.AppendLine("start panel: tap to play | best " + TextOf("ModeBestText"));
        }
        if (Visible("OverPanel"))
        {
            // The restart button can be active yet scaled to zero on x, so it counts as shown only
            // when both hold.
            bool restartShown = Visible("RestartButton") && GameObject.Find("RestartButton").transform.localScale.x > 0f;
            screen.AppendLine("over panel: best " + TextOf("BestText")
                + (Visible("CountdownText") ? " | countdown " + TextOf("CountdownText") : "")
                + (Visible("VideoButton") ? " | watch video button" : "")
                + " | restart button " + (restartShown ? "shown" : "hidden"));
        }
        if (Visible("StageFinishedPanel"))
        {
            screen.AppendLine("stage finished panel: " + TextOf("FinishedText"));
        }
        // Anything at or above 0.5 reads as open, so a panel mid-animation is reported by the half
        // it is in.
        screen.AppendLine("button panel " + (GameObject.Find("ButtonPanel").transform.localScale.y >= 0.5f ? "open" : "closed")
            + " | sound button sprite " + GameObject.Find("SoundButton").GetComponent<Image>().sprite?.name);
        if (Visible("RequestLikePanel"))
        {
            screen.AppendLine("rate panel: do you like the game?");
        }
        else if (Visible("RequestRatePage"))
        {
            screen.AppendLine("rate panel: please rate the game");
        }
        if (Visible("ScreenADLoaddingDialog"))
        {
            screen.AppendLine("loading dialog shown");
        }
        // Only active buttons are listed.
        screen.AppendLine("buttons: " + string.Join(", ", UnityEngine.Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        GameObject ball = GameObject.FindWithTag(GameTags.Player);
        // With no active ball, the report stops here, without a trailing newline or a board line.
        if (ball == null)
        {
            screen.Append("ball hidden");
            return screen.ToString();
        }
        screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "ball {0} at y {1:0.00}", BallColor(), ball.transform.position.y));
        string[] pieces = PiecesBelowBall(out float height);
        if (pieces != null)
        {
            screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "next board at y {0:0.00}, from under the ball on, {1:0.0} px of drag a piece:", height, PieceDrag));
            screen.Append(string.Join(" ", pieces.Select((piece, i) => i + ":" + piece)));
        }
        return screen.ToString();
    }

    public static string BallColor()
    {
        return GameObject.FindWithTag(GameTags.Player).GetComponent<MeshRenderer>().material.name;
    }

    // The 16 pieces of the next board below the ball: the one under the ball first, then in the
    // order that a positive drag brings them under it. A piece shows its colour or its kind, and a
    // turning black piece that lies over it too.
    public static string[] PiecesBelowBall(out float height)
    {
        height = 0f;
        Vector3 ball = GameObject.FindWithTag(GameTags.Player).transform.position;
        // A box is below when its top, its centre y plus half its height, is at or under the
        // ball's centre. A board at y -5 with height 0.4 has its top at -4.8, below a ball at
        // -3.8. The ball's own box reaches above its centre and is left out.
        BoxCollider[] below = UnityEngine.Object.FindObjectsOfType<BoxCollider>()
            .Where(box => box.transform.position.y + box.size.y / 2f <= ball.y).ToArray();
        if (below.Length == 0)
        {
            return null;
        }
        // The highest centre picks the nearest board; the probes sit at that height, so boxes of
        // lower boards do not contain them.
        float top = height = below.Max(box => box.transform.position.y);
        return Enumerable.Range(0, 16).Select(i =>
        {
            // Turns the ball's horizontal position about the vertical axis, keeping its radius;
            // with the ball at x 0, z -2.75, i 0 probes straight under it.
            Vector3 point = Quaternion.Euler(0f, 22.5f * i, 0f) * new Vector3(ball.x, 0f, ball.z);
            point.y = top;
            // Overlapping boxes are joined with '+', as in red+black.
            string[] kinds = below.Where(box => box.Contains(point)).Select(Kind).ToArray();
            return kinds.Length == 0 ? "gap" : string.Join("+", kinds);
        }).ToArray();
    }

    /// <summary>
    /// Scoring pieces report their material name, their colour; any other tag is printed as it
    /// stands.
    /// </summary>
    private static string Kind(BoxCollider box)
    {
        switch (box.transform.parent.gameObject.tag)
        {
            case GameTags.AddScore:
                return box.GetComponent<MeshRenderer>().material.name;
            case GameTags.EmptyBoard:
                return "empty";
            case GameTags.BlackBoard:
                return "black";
            case GameTags.ChangeColor:
                return "change";
            case GameTags.EndPointBoard:
                return "end";
            default:
                return box.transform.parent.gameObject.tag;
        }
    }

    private static void Frame(bool held, Vector3 position)
    {
        // The pointer state is set first so the single frame that follows sees it.
        Input.SetMouse(held, position);
        Engine.RunFrame(FrameTime);
    }

    public static bool Visible(string name)
    {
        // True only for an active object, since GameObject.Find skips inactive ones.
        return GameObject.Find(name) != null;
    }

    public static string TextOf(string name)
    {
        return GameObject.Find(name)?.GetComponent<Text>().text;
    }
}
