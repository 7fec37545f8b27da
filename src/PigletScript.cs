/*
 * Launches the piglet from the cannon on a short tap and puts both back once the flight is over.
 * Update turns the first touch's phases into a click, pushes the piglet toward the pointer and
 * sets shot, which makes CannonScript stop aiming. The paused flag, set by PauseMenuFunctions,
 * blocks launching. Reset runs when the piglet stops or falls out of bounds, or two seconds after
 * InvokeReset.
 */
using UnityEngine;

public class PigletScript : MonoBehaviour {

	private CannonScript cannon;
	private Rigidbody2D rb;
	private bool resetting;
	public bool shot;
    public bool paused;
	public Vector3 originalPos;
    public Quaternion originalRot;
    public int frames;
    private float timeHeld;

	// Use this for initialization
	void Start () {
		rb = GetComponent<Rigidbody2D> ();
		GameObject cannonObj = GameObject.FindGameObjectWithTag("Cannon");
		cannon = cannonObj.GetComponent<CannonScript> ();
        originalPos = transform.position;
        originalRot = transform.rotation;
        paused = false;
		shot = false;
        timeHeld = 0;
	}

    public void InvokeReset()
    {
        if (!resetting)
        {
            // The resetting flag stops repeated calls, such as one per physics step from a
            // trigger, from stacking up several delayed resets.
            Invoke("Reset", 2F);
            resetting = true;
        }
    }

    void Reset()
    {
        // This cancels any pending delayed reset, so a reset already done from Update is not
        // repeated two seconds later.
        CancelInvoke("Reset");
        cannon.Reset();
        shot = false;
        rb.isKinematic = true;
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
        rb.velocity = Vector3.zero;
        rb.angularVelocity = 0;
        transform.position = originalPos;
        transform.rotation = originalRot;
        resetting = false;
    }
	
	// Update is called once per frame
	void Update () {
        bool click = false;
		if (Input.touchCount > 0)
		{
			switch (Input.GetTouch (0).phase)
			{
			case TouchPhase.Began:
				timeHeld = 0;
				break;
			case TouchPhase.Moved:
			case TouchPhase.Stationary:
				timeHeld += Time.deltaTime;
				break;
			case TouchPhase.Ended:
				// Only a touch held for less than 0.125 seconds counts as a click; a longer press
				// or a drag launches nothing.
				click = timeHeld < .125F;
				break;
			}
		}

		if (click && !shot && !paused) {
			cannon.PlaySound();
			shot = true;
            frames = 0;
            Vector3 mousePos = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 10));
            Vector3 dir = mousePos - transform.position;

			rb.constraints = RigidbodyConstraints2D.None;
			rb.isKinematic = false;
            // The force grows with the distance to the pointer: dir (2, 1) gives a force of (300,
            // 150).
            rb.AddForce(new Vector2(dir.x * 150, dir.y * 150));
		}
		else if (shot && frames > 100) {
            if (rb.velocity.magnitude < .001 || transform.position.x < -10 || transform.position.y < -20)
            {
                Reset();
            }
		}
        frames++;
	}
}
