// One test a job of ../shared/jobs.md through the example's scene and typed commands, then the rules they rest on.
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class JobsTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test builds a fresh Scene. Tests in one
    /// class don't run in parallel, which matters because the engine state is static.
    /// </summary>
    private readonly Scene _scene = new Scene();

    /// <summary>
    /// Returns the state after the last command; with no commands it returns the current state
    /// without running a frame.
    /// </summary>
    private string Run(params string[] commands)
    {
        var state = _scene.State();
        foreach (var command in commands)
        {
            state = _scene.Run(command);
        }
        return state;
    }

    /// <summary>
    /// The brackets make the match whole, so [InfoIcon] is not found inside [InfoIconOn].
    /// </summary>
    private static void Shown(string state, string shown, string hidden)
    {
        Assert.Contains("[" + shown + "]", state);
        Assert.DoesNotContain("[" + hidden + "]", state);
    }

    [Fact]
    public void CameraKeepsSixteenByNineCentred()
    {
        // 1280 × 1024 is 1.25 to 1, narrower than 16:9, so height = 1.25 / 1.778 = 0.703 and y =
        // (1 − 0.703) / 2 = 0.148. 2560 × 1080 is 2.370 to 1, so width = 1.778 / 2.370 = 0.75 and
        // x = 0.125.
        Assert.StartsWith("viewport x=0 y=0.148 width=1 height=0.703\n", Run("screen 1280 1024"));
        Assert.StartsWith("viewport x=0.125 y=0 width=0.75 height=1\n", Run("screen 2560 1080"));
    }

    [Fact]
    public void AxesAndKeysMoveTheObjectEachFrame()
    {
        // Each command runs one frame, so Horizontal is 1 for three frames, Vertical is −1 for two
        // and E is held for one. From 0.5, 0.25, 0.7 the expected x, y and z have moved by +0.025,
        // +0.005 and −0.017.
        Assert.Contains("position x=0.525 y=0.255 z=0.683\n", Run("axis Horizontal 1", "axis Vertical -1", "key E"));
    }

    [Fact]
    public void MovementStaysInsideTheLimits()
    {
        Run("axis Horizontal 1", "axis Vertical 1");
        // Each key command runs one more frame with both axes and the key held. After 200 frames
        // the position is expected to sit at the limits.
        for (var frame = 0; frame < 200; frame++)
        {
            Run("key E");
        }
        Assert.Contains("position x=1.236 y=0.529 z=1.4\n", _scene.State());
        Run("axis Horizontal -1", "axis Vertical -1");
        for (var frame = 0; frame < 200; frame++)
        {
            Run("key Q");
        }
        Assert.Contains("position x=-0.244 y=0 z=0.077\n", _scene.State());
    }

    [Fact]
    public void MiddlewareStatusSwapsButtonsAndShowsTheOnlyGlovesHand()
    {
        Shown(_scene.State(), "StartMiddlewareButton", "StopMiddlewareButton");
        // The glove must be plugged in before the click; with only the left glove, only the left
        // hand is shown.
        var state = Run("glove left", "click StartMiddleware");
        Shown(state, "StopMiddlewareButton", "StartMiddlewareButton");
        Shown(state, "LeftHand", "RightHand");
    }

    [Fact]
    public void HandModelsStayAsTheyWereWithTwoGloves()
    {
        var state = Run("glove left", "glove right", "click StartMiddleware");
        Assert.Contains("[LeftHand]", state);
        Assert.Contains("[RightHand]", state);
    }

    [Fact]
    public void StartAndStopMiddlewareClearTheSelection()
    {
        var eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        // Selecting something first shows that the click clears the selection, not that it was
        // empty already.
        eventSystem.SetSelectedGameObject(GameObject.Find("MainPanel"));
        Assert.Contains("middleware: connected=True running=True", Run("click StartMiddleware"));
        Assert.Null(eventSystem.currentSelectedGameObject);
        eventSystem.SetSelectedGameObject(GameObject.Find("MainPanel"));
        var state = Run("click StopMiddleware");
        Assert.Contains("middleware: connected=False running=False", state);
        Shown(state, "StartMiddlewareButton", "StopMiddlewareButton");
        Assert.Null(eventSystem.currentSelectedGameObject);
    }

    [Fact]
    public void CalibrationButtonsDoNothingWhileDisconnected()
    {
        // No StartMiddleware comes first, so the client is not connected.
        var state = Run("click StartCalibration", "click StartCalibrationConfirm");
        Shown(state, "MainPanel", "CalibrationPanel");
        Shown(state, "StartCalibrationButton", "StopCalibrationButton");
        // The newline right after the colon proves the countdown text is empty.
        Assert.Contains("countdown: \n", state);
        Assert.Contains("calibrating=False", state);
    }

    [Fact]
    public void CalibrationPanelOpensWhileConnectedAndCancelGoesBack()
    {
        Shown(Run("click StartMiddleware", "click StartCalibration"), "CalibrationPanel", "MainPanel");
        Shown(Run("click CancelCalibration"), "MainPanel", "CalibrationPanel");
    }

    [Fact]
    public void ConfirmCountsDownThenBringsTheMainPanelBack()
    {
        var state = Run("click StartMiddleware", "click StartCalibration", "click StartCalibrationConfirm");
        Assert.Contains("countdown: Calibrating... 3\n", state);
        Assert.Contains("calibrating=True", state);
        Shown(state, "StopCalibrationButton", "StartCalibrationButton");
        // The checks fall 1.5, 2.5 and 3.5 seconds after the confirm, half-way between whole
        // seconds, so a wait that runs a frame long or short still lands inside the same count.
        Assert.Contains("countdown: Calibrating... 2\n", Run("wait 1.5"));
        Assert.Contains("countdown: Calibrating... 1\n", Run("wait 1"));
        state = Run("wait 1");
        Assert.Contains("countdown: Be sure to keep the hand aligned to the floor", state);
        Shown(state, "MainPanel", "CalibrationPanel");
        // A second calibration starts the count again from 3.
        Assert.Contains("countdown: Calibrating... 3\n", Run("click StartCalibration", "click StartCalibrationConfirm"));
    }

    [Fact]
    public void StopCalibrationAndTheResultSwapTheButtonsBack()
    {
        // StartCalibrationConfirm takes effect here without StartCalibration opening the panel
        // first.
        var state = Run("click StartMiddleware", "click StartCalibrationConfirm", "click StopCalibration");
        Assert.Contains("calibrating=False", state);
        Shown(state, "StartCalibrationButton", "StopCalibrationButton");
        // The calibrated command ends the calibration just as StopCalibration does.
        state = Run("click StartCalibrationConfirm", "calibrated");
        Assert.Contains("calibrating=False", state);
        Shown(state, "StartCalibrationButton", "StopCalibrationButton");
    }

    [Fact]
    public void HoverTooltipsShowOnlyWhileThePointerIsOver()
    {
        foreach (var name in new[] { "Cubes", "Force", "Temperature", "Texture" })
        {
            // Each tooltip is checked hidden before its enter, so the next check proves the hover
            // showed it.
            Assert.DoesNotContain("[" + name + "Tooltip]", _scene.State());
            Assert.Contains("[" + name + "Tooltip]", Run("enter " + name));
            Assert.DoesNotContain("[" + name + "Tooltip]", Run("exit " + name));
        }
    }

    [Fact]
    public void InfoTooltipFollowsThePointerAndSwapsTheIcon()
    {
        var state = Run("enter Info");
        Assert.Contains("[InfoTooltip]", state);
        Shown(state, "InfoIconOn", "InfoIcon");
        state = Run("exit Info");
        Assert.DoesNotContain("[InfoTooltip]", state);
        Shown(state, "InfoIcon", "InfoIconOn");
    }

    [Fact]
    public void InfoTooltipHidesAfterFiveSeconds()
    {
        // With no pointer over it, the info tooltip is shown at first and hides between 4.5 and
        // 5.5 seconds after the scene was built.
        Assert.Contains("[InfoTooltip]", Run("wait 4.5"));
        Assert.DoesNotContain("[InfoTooltip]", Run("wait 1"));
    }
}
