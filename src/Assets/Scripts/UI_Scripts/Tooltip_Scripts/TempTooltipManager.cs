/*
 * Toggles the tooltip object with mouse hover over this object's collider, which Unity reports
 * through OnMouseEnter and OnMouseExit. Start hides the tooltip when it is assigned.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UIElements;

public class TempTooltipManager : MonoBehaviour
{
    [SerializeField]
    private GameObject _gameObject_Tooltip;
    [SerializeField]
    private GameObject _gameObjectPointerEnter;

    // Start is called before the first frame update
    void Start()
    {
        if (_gameObject_Tooltip != null)
        {
            _gameObject_Tooltip.SetActive(false);
        }
    }
    
    public void OnMouseEnter()
    {
        _gameObject_Tooltip.SetActive(true);
    }

    public void OnMouseExit()
    {
        _gameObject_Tooltip.SetActive(false);
    }
    
}
