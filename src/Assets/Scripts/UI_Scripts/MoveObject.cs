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
    private float _minLimitY;
    private float _minLimitX = -0.244f;
    private float _maxLimitX = 1.236f;
    private float _maxLimitY = 0.529f;
    private float _minLimitZ = 0.077f;
    private float _maxLimitZ = 1.4f;
    private Vector3 Vec;
    private Vector3 initialPosition;

    private void Start()
    {
        Vec = transform.localPosition;
        initialPosition = Vec;
    }

    private void Update()
    {
        Vec.x += Input.GetAxis("Horizontal") * Time.deltaTime * moveSpeed_XZ;
        Vec.z += Input.GetAxis("Vertical") * Time.deltaTime * moveSpeed_XZ;

        if (Input.GetKey(KeyCode.E))
        {
            Vec.y += Time.deltaTime * moveSpeed_Y;
        }
        else if (Input.GetKey(KeyCode.Q))
        {
            Vec.y -= Time.deltaTime * moveSpeed_Y;
        }
        if (Vec.x >= _maxLimitX)
        {
            Vec.x = _maxLimitX;
        }
        else if (Vec.x <= _minLimitX)
        {
            Vec.x = _minLimitX;
        }

        if (Vec.z >= _maxLimitZ)
        {
            Vec.z = _maxLimitZ;
        }
        else if (Vec.z <= _minLimitZ)
        {
            Vec.z = _minLimitZ;
        }

        if (Vec.y >= _maxLimitY)
        {
            Vec.y = _maxLimitY;
        }
        else if (Vec.y <= _minLimitY)
        {
            Vec.y = _minLimitY;
        }
        transform.localPosition = Vec;
    }
}
