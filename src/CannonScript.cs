/*
 * Aims the cannon at the mouse each frame while the child piglet is neither shot nor paused, and
 * clamps the elevation between 0 and 50 degrees. Reset restores the pose saved at start, and
 * PlaySound plays the launch sound.
 */
using UnityEngine;

public class CannonScript : MonoBehaviour {

	public Vector3 originalPos;
    public Quaternion originalRot;
    private PigletScript ps;
	private AudioSource shootSound;

	// Use this for initialization
	void Start () {
		shootSound = GetComponent<AudioSource>();
       ps = GetComponentInChildren<PigletScript>();
        originalPos = transform.position;
        originalRot = transform.rotation;
	}

    public void Reset()
    {
        transform.rotation = originalRot;
        transform.position = originalPos;
    }
	
	// Update is called once per frame
	void Update () {
		if (!ps.shot && !ps.paused) {
			Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
			Vector3 dir = mousePos - transform.position;
			Quaternion lookRot = Quaternion.LookRotation (dir);
			// angle is the elevation in degrees. Mouse up-right, dir (1,1), gives eulerAngles.x
			// 315, angle 45 and yaw 90, so the look rotation is kept. Up-left, (-1,1), has yaw 270
			// and is clamped to 50. Down-right, (1,-1), gives angle 315 and is clamped to 0.
			float angle = 360f - lookRot.eulerAngles.x;
			float angle2 = lookRot.eulerAngles.y;
			if (angle > 180)
			{
				transform.rotation = Quaternion.Euler (0, 0, 0);
			} else if (angle > 50 || (angle > 0 && angle2 > 269)) {
				transform.rotation = Quaternion.Euler (0, 0, 50);
			} else {
				transform.rotation = new Quaternion (0, 0, lookRot.z, lookRot.w);
			}
		}
	}

	public void PlaySound() {
		shootSound.Play ();
	}
}
