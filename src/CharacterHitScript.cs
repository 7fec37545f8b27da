/*
 * Plays this object's hit sound whenever a piglet-tagged object collides with it.
 */
using UnityEngine;

public class CharacterHitScript : MonoBehaviour {
	private AudioSource hitSound;

	void Start() {
		hitSound = GetComponent<AudioSource> ();
	}

	void OnCollisionEnter2D(Collision2D c)
	{
		if (c.gameObject.CompareTag("Piglet"))
		{
            hitSound.Play();
		}
	}

}
