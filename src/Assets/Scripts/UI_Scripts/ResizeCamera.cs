using UnityEngine;


public class ResizeCamera : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        Vector2 nativeResolution = new Vector2(1920, 1080);
        Vector2 screenResolution= new Vector2(Screen.width, Screen.height);
        // Example: at 3840x1080 the ratio is (0.5, 1). The viewport then keeps 16:9, uses half the
        // width and is centred.
        Vector2 resolutionRatio = nativeResolution / screenResolution;
        Vector2 normalizedResolutionRatio = resolutionRatio / Mathf.Max(resolutionRatio.x, resolutionRatio.y);
        Camera.main.rect = new Rect(new Vector2(), normalizedResolutionRatio) { center = new Vector2(.5f, .5f) };
    }
}
