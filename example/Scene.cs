// The Unity player's part and no more: builds the scene that the scripts expect, wires their serialized
// fields as a scene does, runs frames and turns typed commands into what a user does.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;
using WeArt.Components;
using WeArt.Core;
using static System.FormattableString;

public class Scene
{
    /// <summary>
    /// Returned in place of the state for any command that is unknown, fails its when guard, lacks
    /// a word or carries a number that won't parse.
    /// </summary>
    public const string Usage = "commands: screen W H | axis Horizontal|Vertical V | key E|Q|none | wait S | click StartMiddleware|StopMiddleware"
        + "|StartCalibration|StartCalibrationConfirm|StopCalibration|CancelCalibration | glove left|right | calibrated | enter NAME | exit NAME";
    /// <summary>
    /// Each command advances the scene by one such frame, and wait S advances it by about S × 60 of
    /// them.
    /// </summary>
    private const float FrameTime = 1 / 60f;
    /// <summary>
    /// Every object the scene makes, by name. State lists the active ones from here, and enter and
    /// exit find the hovered object here.
    /// </summary>
    private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
    private readonly CommunicationManager _communicationManager;
    private readonly WeArtController _weArtController;
    private readonly TextMeshProUGUI _textCountDown;

    public Scene()
    {
        // The engine, input and middleware are static, so each new Scene clears them first.
        // Otherwise objects and gloves from an earlier scene would still run each frame and could
        // be found by GameObject.Find.
        Engine.Clear();
        Input.axes.Clear();
        Input.heldKey = KeyCode.None;
        Middleware.Running = Middleware.Calibrating = false;
        Middleware.Gloves.Clear();

        Add("EventSystem").AddComponent<EventSystem>();
        var mainCamera = Add("Main Camera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<ResizeCamera>();
        // The position line shows 0.5, 0.25, 0.7 until input moves this object.
        Add("Hands").AddComponent<MoveObject>().transform.localPosition = new Vector3(0.5f, 0.25f, 0.7f);
        var weArt = Add("WEART");
        _weArtController = weArt.AddComponent<WeArtController>();
        _communicationManager = Add("UI").AddComponent<CommunicationManager>();
        _textCountDown = Add("CountDown").AddComponent<TextMeshProUGUI>();
        // Sets the serialized fields as a loaded scene would. The status tracker sits on the same
        // WEART object as the controller, and StopCalibrationButton starts inactive.
        Wire(_communicationManager, ("_weArtController", _weArtController), ("_statusTracker", weArt.AddComponent<WeArtStatusTracker>()),
            ("_gameObject_RightHand", Add("RightHand")), ("_gameObject_LeftHand", Add("LeftHand")),
            ("_gameObject1", Add("StartMiddlewareButton")), ("_gameObject2", Add("StopMiddlewareButton")),
            ("_gameObject3", Add("StartCalibrationButton")), ("_gameObject4", Add("StopCalibrationButton", false)),
            ("_gameObjectCalibrationPanel", Add("CalibrationPanel")), ("_gameObjectMainPanel", Add("MainPanel")),
            ("_textCountDown", _textCountDown));
        // Each of the four hover scripts gets its own object named after it plus Tooltip, all in
        // the same field _gameObject_Tooltip.
        foreach (var (name, script) in new[] { ("Cubes", typeof(CubesTooltip)), ("Force", typeof(ForceTooltipManager)),
            ("Temperature", typeof(TempTooltipManager)), ("Texture", typeof(TextureTooltipManager)) })
        {
            Wire(Add(name).AddComponent(script), ("_gameObject_Tooltip", Add(name + "Tooltip")));
        }
        // InfoIconOn starts inactive, so only InfoIcon is shown until the pointer enters.
        Wire(Add("Info").AddComponent<TooltipManager>(), ("_gameObject_Tooltip", Add("InfoTooltip")),
            ("_tooltipInfoIcon", Add("InfoIcon")), ("_tooltipInfoIconOn", Add("InfoIconOn", false)));
        // This first frame sends Start to every script before any command, so the first State
        // already shows what Start set up.
        Engine.RunFrame(FrameTime);
    }

    private GameObject Add(string name, bool active = true)
    {
        var gameObject = _objects[name] = new GameObject(name);
        gameObject.SetActive(active);
        return gameObject;
    }

    private static void Wire(object script, params (string Field, object Value)[] fields)
    {
        foreach (var (field, value) in fields)
        {
            // GetField gives null for a field the script lacks, so SetValue then throws and the
            // Scene fails to build rather than leave a field unset.
            script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(script, value);
        }
    }

    // Does what the command says and runs one frame; anything else only answers the list of commands
    public string Run(string line)
    {
        // Runs of spaces give no empty words. An empty line gives no words at all, so
        // FirstOrDefault is null and the default case returns Usage.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                // Too few words throw IndexOutOfRangeException, even inside a when guard, and a
                // non-number throws FormatException; both are caught below.
                case "screen":
                    (Screen.width, Screen.height) = (int.Parse(words[1]), int.Parse(words[2]));
                    break;
                case "axis" when words[1] is "Horizontal" or "Vertical":
                    Input.axes[words[1]] = float.Parse(words[2], CultureInfo.InvariantCulture);
                    break;
                // Parsing ignores case, which turns none into KeyCode.None. The key then stays
                // held across frames until the next key command.
                case "key" when words[1] is "E" or "Q" or "none":
                    Input.heldKey = Enum.Parse<KeyCode>(words[1], true);
                    break;
                case "wait":
                    // Gives round(S × 60) frames in all: the loop runs one fewer, and the frame
                    // after the switch adds the last. So wait 1.5 gives 89 + 1 = 90, and wait 0
                    // still runs that one frame.
                    var frames = Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60);
                    var clock = Stopwatch.StartNew();
                    for (var frame = 1; frame < frames; frame++)
                    {
                        Engine.RunFrame(FrameTime);
                        // Sleeps until frame × FrameTime seconds have passed since the start, so
                        // the frames keep pace with the wall clock. Math.Max stops the span from
                        // going negative after a late frame.
                        Thread.Sleep(TimeSpan.FromSeconds(Math.Max(0, frame * FrameTime - clock.Elapsed.TotalSeconds)));
                    }
                    break;
                // Reads the public field _button plus the word, e.g. _buttonStartMiddleware. A
                // word with no such field gives null, which fails the is test and falls to
                // default.
                case "click" when typeof(CommunicationManager).GetField("_button" + words[1])?.GetValue(_communicationManager) is Button button:
                    button.Click();
                    break;
                case "glove" when words[1] is "left" or "right":
                    // The same side given twice adds two gloves.
                    Middleware.Gloves.Add(new Device { HandSide = Enum.Parse<HandSide>(words[1], true) });
                    break;
                case "calibrated":
                    // Acts as the middleware reporting a calibration result, by calling the
                    // handler directly.
                    _communicationManager.OnCalibrationResult();
                    break;
                case "enter" or "exit" when words[1] is "Cubes" or "Force" or "Temperature" or "Texture" or "Info":
                    var enter = words[0] == "enter";
                    // Both the mouse and the pointer message are sent, and Send skips scripts
                    // without the method, so each hover script gets whichever one it defines.
                    _objects[words[1]].Call(enter ? "OnMouseEnter" : "OnMouseExit");
                    _objects[words[1]].Call(enter ? "OnPointerEnter" : "OnPointerExit", new PointerEventData());
                    break;
                default:
                    return Usage;
            }
        }
        catch (Exception e) when (e is FormatException || e is OverflowException || e is IndexOutOfRangeException)
        {
            return Usage;
        }
        // Update reacts to the command before State reads the scene.
        Engine.RunFrame(FrameTime);
        return State();
    }

    // What a user sees: the viewport, the moved object, the shown objects, the countdown and the middleware
    public string State()
    {
        var rect = Camera.main.rect;
        var position = _objects["Hands"].transform.localPosition;
        // Numbers print with at most three decimals and an invariant point, e.g. 0.703. Names are
        // bracketed so they can be matched whole.
        return string.Join("\n",
            Invariant($"viewport x={rect.x:0.###} y={rect.y:0.###} width={rect.width:0.###} height={rect.height:0.###}"),
            Invariant($"position x={position.x:0.###} y={position.y:0.###} z={position.z:0.###}"),
            "shown: " + string.Join(" ", _objects.Values.Where(o => o.activeSelf).Select(o => "[" + o.name + "]")),
            "countdown: " + _textCountDown.text,
            $"middleware: connected={_weArtController.Client.IsConnected} running={Middleware.Running} "
                + $"calibrating={Middleware.Calibrating} gloves={string.Join(",", Middleware.Gloves.Select(g => g.HandSide))}");
    }
}
