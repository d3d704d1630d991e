/*
 * Sets up an orthographic 2D camera and converts between screen and world positions. Init must run
 * first. It caches the Camera component that every other method reads and places the camera at z
 * -10. It also letterboxes the view on screens narrower than 16:9 and switches the UI canvas
 * scaler to match width instead of height. GetCameraDimmensions, MoveTo and
 * GetClickOrTouchPosition then work on that cached camera's view.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraFunc : MonoBehaviour
{
    // Public variables
    public int mapheight;
    public int mapwidth;
    public int tileheight;
    public int tilewidth;
    public Transform target;

    public Camera mycam;

    public void Init(GameObject Ptr_GUI)
    {
        mycam = GetComponent<Camera>();
        mycam.transform.position = new Vector3(0, 0, -10);

        ForceAspectRatio(Ptr_GUI);
    }
    
    /// <summary>
    /// orthographicSize is half the visible height, so this returns the full world-space size of
    /// the view. With size 5 and aspect 16/9 it gives about 17.78 by 10.
    /// </summary>
    public Vector2 GetCameraDimmensions()
    {
        float vertExtent = mycam.orthographicSize;
        float horzExtent = vertExtent * mycam.aspect;
        float width = horzExtent * 2;
        float height = vertExtent * 2;
        return new Vector2(width, height);
    }

    /// <summary>
    /// Keeps the current z, so the camera stays at the depth Init set.
    /// </summary>
    public void MoveTo(Vector2 pos)
    {
        float z = transform.position.z;
        transform.position = new Vector3(pos.x, pos.y, z);
    }

    /// <summary>
    /// Mirrors y against the screen height, converting between bottom-origin and top-origin screen
    /// coordinates; on a 1080-pixel screen y 100 becomes 980.
    /// </summary>
    public Vector2 FlipYAxis(Vector2 pos)
    {
        return new Vector2(pos.x, Screen.height - pos.y);
    }

    public Vector2 GetClickOrTouchPosition()
    {
        Ray ray;
        ray = new Ray();
        ray = mycam.ScreenPointToRay(Input.mousePosition);
        // Only x and y of this point are kept below, so the distance moved along the ray does not
        // change the returned position.
        Vector3 MousePos = ray.origin + (ray.direction * mycam.orthographicSize);

        Vector2 CamPos = new Vector2(MousePos.x, MousePos.y);
        return(CamPos);
    }

    void ForceAspectRatio(GameObject Ptr_GUI)
    {
            float wantedAspectRatio = 16f / 9f;
        float currentAspectRatio = (float)Screen.width / (float)Screen.height;

        Debug.Log("screen.width = " + Screen.width +
                  " screen.height = " + Screen.height +
                  " currentAspectRatio = " + currentAspectRatio + ", wantedAspectRatio = " + wantedAspectRatio
        );

        //round aspectos off 2 decimals for doing sizing check below
        int cba = (int) (currentAspectRatio * 1000.0f); //123.45f -> 123450, convert to int val
        cba/=10; //12345, use int to cut off decimal 1234.5...xx5 or lower->1234
        currentAspectRatio = cba / 100.0f; //12345/100 = 123.45f return back to big val (represent decimals)

        int wba = (int)(wantedAspectRatio * 1000.0f);
        wba /= 10;
        wantedAspectRatio = wba / 100.0f;

        // Canvas scaling matches height by default; the letterbox branch below switches it to
        // width.
        Ptr_GUI.GetComponent<Canvas>().GetComponent<CanvasScaler>().matchWidthOrHeight = 1f;

        // Both ratios are compared as integers truncated to two decimals: 16/9 gives 177 and a 4:3
        // screen gives 133, while wider screens skip the branch and keep the full viewport.
        if (cba < wba) { //cut off view at y-axis limits
            // Share of screen height to black out. For 4:3 this is 1 - 1.33/1.77, about 0.25, so
            // the viewport starts at y 0.125 with height 0.75 and the picture is centred
            // vertically.
            float newHeight = 1f - (currentAspectRatio / wantedAspectRatio);
            mycam.rect = new Rect(0, newHeight / 2, 1, 1 - newHeight);
            Ptr_GUI.GetComponent<Canvas>().GetComponent<CanvasScaler>().matchWidthOrHeight = 0f;
        }
        Debug.Log("x = " + mycam.rect.x + " y = " + mycam.rect.y + " width = " + mycam.rect.width + " height = " + mycam.rect.height + " currentAR = " + cba + " wantedAR = " + wba + " realARCR = " + currentAspectRatio + " / " + wantedAspectRatio);
    }

}
