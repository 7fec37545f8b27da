using UnityEngine;

public class SpinnerScript : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Turns 5° per frame, so the speed depends on frame rate.
        transform.Rotate(0, 0, 5);
	}

	void OnTriggerStay2D(Collider2D coll) {
		// Resets the shot only while the piglet is within 2 units of the spinner's centre.
		if (coll.gameObject.tag == "Piglet" && Vector3.Magnitude(coll.gameObject.transform.position - transform.position) < 2) {
			PigletScript scr = coll.gameObject.GetComponent<PigletScript>();
			scr.InvokeReset();
		}
	}
}
