/*
 * When the bomb hits anything not tagged "Flying", it pins itself and runs a coroutine. Its point
 * effector first pulls nearby bodies in and then pushes them out. The bomb then plays its clip on
 * a separate object and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class WhiteBombScript : MonoBehaviour {

	private PointEffector2D pe;
	private Rigidbody2D rb;
	private AudioSource bombSound;
	// Use this for initialization
	void Start () {
		rb = gameObject.GetComponent<Rigidbody2D> ();
		pe = gameObject.GetComponent<PointEffector2D> ();
		bombSound = GetComponent<AudioSource> ();
	}

	IEnumerator Explode() {
		pe.enabled = true;
        rb.constraints = RigidbodyConstraints2D.FreezePosition;
		// A negative force magnitude attracts for 0.15 seconds; the positive 500 then repels for
		// another 0.15 seconds.
		pe.forceMagnitude = -200.0F;
		yield return new WaitForSeconds (.15F);
		pe.forceMagnitude = 500.0F;
		yield return new WaitForSeconds (.15F);
		GameObject audioObject = new GameObject();
		AudioSource newAudio = audioObject.AddComponent<AudioSource>();
		newAudio.clip = bombSound.clip;
		newAudio.Play ();
		Destroy (audioObject, 2);
		Destroy (this.gameObject);
		yield return null;
	}

	void OnCollisionEnter2D(Collision2D coll) {
		// pe.enabled marks an explosion in progress, so contacts during the 0.3 seconds start no
		// second coroutine.
		if (coll.gameObject.tag != "Flying" && !pe.enabled) {
			StartCoroutine ("Explode");
		}
	}

	void OnTriggerEnter2D(Collider2D coll)
	{
	}
}
