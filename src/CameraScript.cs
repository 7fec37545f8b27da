/*
 * Makes the camera follow the piglet on each axis once the piglet passes the middle of the screen
 * on that axis. Otherwise the camera snaps that axis back to its starting position.
 */
using UnityEngine;

public class CameraScript : MonoBehaviour {

    public Vector3 limit;
    private Vector3 pigletbase;
    private Vector3 original;
    private GameObject piglet;
    private Camera cameraMain;

	// Use this for initialization
	void Start () {
        piglet = GameObject.FindGameObjectWithTag("Piglet");
        cameraMain = GetComponent<Camera>();
        original = transform.position;
        pigletbase = piglet.transform.position;
        // This overwrites any inspector value: limit becomes the world point under the screen's
        // bottom-left corner at start. Each frame it is turned back into screen space and used as
        // an offset to the half-screen threshold.
        limit = cameraMain.ScreenToWorldPoint(new Vector3(0, 0, 0));
	}
	
	// Update is called once per frame
	void Update () {
        Vector3 limit_transform = cameraMain.WorldToScreenPoint(limit);
        Vector3 position = piglet.transform.position;
        Vector3 screen = cameraMain.WorldToScreenPoint(position);

        if (screen.x > (Screen.width / 2) + limit_transform.x)
        {
            // The camera moves by the piglet's change since the last frame. For example, a piglet
            // moving from x 3.0 to 3.4 moves the camera 0.4, so the piglet keeps its place on
            // screen.
            float newpos = position.x - pigletbase.x;
            transform.Translate(newpos, 0, 0);
        }
        else
        { 
            transform.Translate(original.x - transform.position.x, 0, 0);
        }

        if (screen.y > (Screen.height / 2) + limit_transform.y)
        {
            float newpos = position.y - pigletbase.y;
            transform.Translate(0, newpos, 0);
        }
        else
        {
            transform.Translate(0, original.y - transform.position.y, 0);
        }

        pigletbase = position;
	}
}
