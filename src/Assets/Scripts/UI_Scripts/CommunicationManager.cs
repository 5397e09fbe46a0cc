/*
 * Drives a control panel for the WeArt middleware: it starts and stops the client, shows
 * connection and running status each frame, and runs a calibration flow. Calibration moves from
 * the main panel to a calibration panel. On confirm it starts client calibration and a one-second
 * System.Timers.Timer. The timer thread only lowers a shared step count and raises a flag. Update
 * reads that flag on the main thread to refresh the countdown text, and when the count reaches
 * zero it returns to the main panel.
 */
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.UIElements;
using WeArt.Components;
using WeArt.Core;

public class CommunicationManager : MonoBehaviour
{
    //start and stop WeArt Middleware buttons
    [SerializeField] 
    private WeArtController _weArtController;
    [SerializeField] 
    private GameObject _gameObject_RightHand;
    [SerializeField] 
    private GameObject _gameObject_LeftHand;
    [SerializeField] 
    private WeArtStatusTracker _statusTracker;
    //middleware buttons
    [SerializeField]
    public Button _buttonStartMiddleware;
    [SerializeField]
    public Button _buttonStopMiddleware;
    //calibration buttons
    [SerializeField]
    public Button _buttonStartCalibration;
    [SerializeField]
    public Button _buttonStopCalibration;
    [SerializeField]
    public Button _buttonStartCalibrationConfirm;
    [SerializeField]
    public Button _buttonCancelCalibration;
    [SerializeField] 
    private GameObject _gameObject1;
    [SerializeField] 
    private GameObject _gameObject2;
    [SerializeField] 
    private GameObject _gameObject3;
    [SerializeField] 
    private GameObject _gameObject4;
    //Calibration steps
    [SerializeField] 
    private GameObject _gameObjectCalibrationPanel;
    [SerializeField] 
    private GameObject _gameObjectMainPanel;
    [SerializeField]
    public TMPro.TextMeshProUGUI _textCountDown;
    private int _timerInterval = 1000;
    /// <summary>
    /// Seconds left in the calibration countdown; Update puts it back to 3 when it reaches zero, so
    /// each calibration counts from 3.
    /// </summary>
    private int _steps = 3;
    private Timer _timer;
    /// <summary>
    /// Set on the timer thread and cleared in Update, so each tick changes the UI once, on Unity's
    /// main thread.
    /// </summary>
    private bool _run;
    private static string infoCalibration = "Be sure to keep the hand aligned to the floor as shown in the picture during ALL calibration phase!";

    private void Start()
    {
        if (_gameObjectCalibrationPanel != null)
        {
            _gameObjectCalibrationPanel.SetActive(false);
        }
        // start middleware button
        _buttonStartMiddleware = new Button();
        // Any button assigned in the Inspector is replaced here by a new Button whose clicked
        // event is bound to the matching handler.
        _buttonStartMiddleware.clicked += OnButtonClickedStartMiddleware;
        _buttonStopMiddleware = new Button();
        _buttonStopMiddleware.clicked += OnButtonClickedStopMiddleware;
        //calibration start and stop
        _buttonStartCalibration = new Button();
        _buttonStartCalibration.clicked += StartCalibrationFromClient;
        _buttonStopCalibration = new Button();
        _buttonStopCalibration.clicked += StopCalibrationFromClient;
        _buttonStartCalibrationConfirm = new Button();
        _buttonStartCalibrationConfirm.clicked += StartCalibrationConfirm;
        _buttonCancelCalibration = new Button();
        _buttonCancelCalibration.clicked += CancelCalibration;

        // Created here but not started; StartCalibrationConfirm starts it and Update stops it when
        // _steps reaches zero.
        _timer = new Timer(_timerInterval);
        _timer.Elapsed += TimerElapsed;
    }

    private void Update()
    {
        // When disconnected, or connected but not RUNNING, _gameObject1 shows and _gameObject2
        // hides. When connected with no _statusTracker, neither changes.
        if (!_weArtController.Client.IsConnected)
        {
            _gameObject1.SetActive(true);
            _gameObject2.SetActive(false);
        }
        else
        {
            if (_statusTracker != null)
            {
                if (_statusTracker.Status == WeArt.Messages.MiddlewareStatus.RUNNING)
                {
                    _gameObject1.SetActive(false);
                    _gameObject2.SetActive(true);
                    // Only one reported device picks a hand, e.g. one Right device shows the
                    // right-hand object and hides the left. With zero or two devices both keep
                    // their state.
                    if (_statusTracker.Devices.Count > 0 && _statusTracker.Devices.Count < 2)
                    {
                        bool isRightHand = _statusTracker.Devices[0].HandSide == HandSide.Right;
                        if (_gameObject_RightHand != null && _gameObject_LeftHand != null)
                        {
                            _gameObject_RightHand.SetActive(isRightHand);
                            _gameObject_LeftHand.SetActive(!isRightHand);
                        }
                    }
                }
                else
                {
                    _gameObject1.SetActive(true);
                    _gameObject2.SetActive(false);
                }
            }
        }
        // Trace: confirm shows "Calibrating... 3". The first two ticks show 2 and 1. The third
        // gives 0, so the timer stops, the info text replaces the count, the main panel returns
        // and _steps resets to 3.
        if (_run)
        {
            if (_steps == 0)
            {
                _timer.Stop();
                _textCountDown.text = infoCalibration;
                CancelCalibration();
                _steps = 3;
                _gameObjectMainPanel.SetActive(true);
            }
            else
            {
                _gameObjectMainPanel.SetActive(false);
                _textCountDown.text = "Calibrating... " + _steps;
            }
            _run = false;
        }     
    }
    //control panel middleware start and stop
    public void OnButtonClickedStartMiddleware()
    {
        _weArtController.StartFromEditor();
        // Clears the UI selection so the clicked button does not stay selected; this needs a scene
        // object named EventSystem.
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }

    public void OnButtonClickedStopMiddleware()
    {
        _weArtController.Client.Stop();
        _gameObject2.SetActive(false);
        _gameObject1.SetActive(true);
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }
    /// <summary>
    /// Runs on a thread-pool thread rather than Unity's main thread, so it only changes fields and
    /// leaves the UI to Update.
    /// </summary>
    public void TimerElapsed(object sender, ElapsedEventArgs e)
    {
        _steps = _steps - 1;
        _run = true;
    }
    //----------------------------------------------------------------
    // controllo calibrazione-------------------------------------
    public void StartCalibrationFromClient()
    {
        // Only swaps panels; calibration itself starts in StartCalibrationConfirm.
        if (_weArtController.Client.IsConnected) {
            _gameObjectMainPanel.SetActive(false);
            _gameObjectCalibrationPanel.SetActive(true); 
            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
        }
    }
    
    public void StopCalibrationFromClient()
    {
        // Reverses the object swap StartCalibrationConfirm makes.
        _weArtController.Client.StopCalibration();
        _gameObject3.SetActive(true);
        _gameObject4.SetActive(false);
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }

    /// <summary>
    /// Also sends StopCalibration to the client, through StopCalibrationFromClient.
    /// </summary>
    public void OnCalibrationResult()
    {
        // This could occur even when the user did not directly interact with Start/Stop calibration buttons.
        // In that case, the UI needs to be synced as well.
        StopCalibrationFromClient();
        // start calibration
        _gameObject3.SetActive(true);
        _gameObject4.SetActive(false);
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }
    
    public void StartCalibrationConfirm()
    {
        if (_weArtController.Client.IsConnected) {
            // The text is set before the timer starts, so 3 shows at once instead of after the
            // first tick.
            _textCountDown.text = "Calibrating... " + _steps;
            _timer.Start();
            // When the countdown ends, Update calls only CancelCalibration, which switches panels
            // and sends nothing to the client.
            _weArtController.Client.StartCalibration();
            _gameObject4.SetActive(true);
            _gameObject3.SetActive(false);
            GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
        }
    }

    public void CancelCalibration()
    {
        _gameObjectMainPanel.SetActive(true);
        _gameObjectCalibrationPanel.SetActive(false);
        GameObject.Find("EventSystem").GetComponent<UnityEngine.EventSystems.EventSystem>().SetSelectedGameObject(null);
    }
}
