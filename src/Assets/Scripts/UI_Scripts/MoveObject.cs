/*
 * Moves the object in its parent's local space from the keyboard each frame. The Horizontal and
 * Vertical axes move it in X and Z, and E and Q raise and lower it. Each axis is then clamped to a
 * fixed box before the position is written back.
 */
using UnityEngine;
using UnityEngine.UIElements;
using WeArt.Components;
using WeArt.Core;

public class MoveObject : MonoBehaviour
{
    [SerializeField] 
    private float moveSpeed_XZ = 0.5f;
    [SerializeField] 
    private float moveSpeed_Y = 0.3f;
    /// <summary>
    /// Never assigned, so it stays 0 and is the lowest allowed local Y.
    /// </summary>
    private float _minLimitY;
    private float _minLimitX = -0.244f;
    private float _maxLimitX = 1.236f;
    private float _maxLimitY = 0.529f;
    private float _minLimitZ = 0.077f;
    private float _maxLimitZ = 1.4f;
    private Vector3 _position;
    private Vector3 initialPosition;

    private void Start()
    {
        // Update works on this cached copy, so any other change to transform.localPosition is
        // overwritten on the next frame.
        _position = transform.localPosition;
        initialPosition = _position;
    }

    private void Update()
    {
        _position.x += Input.GetAxis("Horizontal") * Time.deltaTime * moveSpeed_XZ;
        _position.z += Input.GetAxis("Vertical") * Time.deltaTime * moveSpeed_XZ;

        // E wins when both keys are held.
        if (Input.GetKey(KeyCode.E))
        {
            _position.y += Time.deltaTime * moveSpeed_Y;
        }
        else if (Input.GetKey(KeyCode.Q))
        {
            _position.y -= Time.deltaTime * moveSpeed_Y;
        }
        if (_position.x >= _maxLimitX)
        {
            _position.x = _maxLimitX;
        }
        else if (_position.x <= _minLimitX)
        {
            _position.x = _minLimitX;
        }

        if (_position.z >= _maxLimitZ)
        {
            _position.z = _maxLimitZ;
        }
        else if (_position.z <= _minLimitZ)
        {
            _position.z = _minLimitZ;
        }

        if (_position.y >= _maxLimitY)
        {
            _position.y = _maxLimitY;
        }
        else if (_position.y <= _minLimitY)
        {
            _position.y = _minLimitY;
        }
        transform.localPosition = _position;
    }
}
