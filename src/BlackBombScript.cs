/*
 * Makes a bomb explode when it hits anything not tagged "Flying". It pins itself in place, turns
 * on its point effector to push nearby bodies away, plays its clip and then removes itself.
 */
using UnityEngine;

public class BlackBombScript : MonoBehaviour {

	private PointEffector2D pe;
	private Rigidbody2D rb;
	private AudioSource bombSound;
	// Use this for initialization
	void Start () {
		rb = this.gameObject.GetComponent<Rigidbody2D> ();
		pe = gameObject.GetComponent<PointEffector2D> ();
		bombSound = GetComponent<AudioSource> ();
	}
	
	void Explode() {
		rb.constraints = RigidbodyConstraints2D.FreezePosition;
		pe.enabled = true;
		pe.forceMagnitude = 100.0f;
		// The clip plays on a new object because this bomb is destroyed after 0.15 seconds, which
		// would cut its own audio short; the new object is removed after 2 seconds.
		GameObject audioObject = new GameObject();
		AudioSource newAudio = audioObject.AddComponent<AudioSource>();
		newAudio.clip = bombSound.clip;
		newAudio.Play ();

		Destroy (this.gameObject, 0.15F);
		Destroy (audioObject, 2);
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// pe.enabled doubles as the already-exploded flag, so later contacts during the 0.15
		// seconds do nothing.
		if (coll.gameObject.tag != "Flying" && !pe.enabled) {
			Explode ();
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
	}
}
