/*
 * Shows a tooltip and its info icon at start and hides the tooltip after a few seconds. Pointer
 * hover, reported through Unity's EventSystem, swaps the tooltip and icons on and off. A
 * System.Timers.Timer counts ticks off the main thread, and Update checks that count on the main
 * thread.
 */
using System;
using System.Timers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;
using Timer = System.Timers.Timer;


public class TooltipManager: MonoBehaviour, 
    IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject _gameObject_Tooltip;
    [SerializeField]
    private GameObject _tooltipInfoIcon;
    [SerializeField]
    private GameObject _tooltipInfoIconOn;
    private int _timerInterval = 1000;
    private Timer _timer;
    private int _steps;

    // Start is called before the first frame update
    void Start()
    {
        _timer = new Timer(_timerInterval);
        _timer.Elapsed += TimerElapsed;
        _timer.Start();
        _gameObject_Tooltip.SetActive(true);
        _tooltipInfoIcon.SetActive(true);
    }

    public void Update()
    {
        if ( _timer != null)
        {
            // True once the count passes 4, on the first frame after the fifth one-second tick,
            // about 5 s in. Setting _timer to null makes this run only once.
            if (_steps > 4)
            {
                if (_gameObject_Tooltip)
                {
                    _gameObject_Tooltip.SetActive(false);
                }
                _timer.Stop();
                _timer = null;
            }
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        _gameObject_Tooltip.SetActive(true);
        _tooltipInfoIcon.SetActive(false);
        _tooltipInfoIconOn.SetActive(true);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        _gameObject_Tooltip.SetActive(false);
        _tooltipInfoIcon.SetActive(true);
        _tooltipInfoIconOn.SetActive(false);
    }
    public void TimerElapsed(object sender, ElapsedEventArgs e)
    {
        _steps = _steps + 1;
    }
}
