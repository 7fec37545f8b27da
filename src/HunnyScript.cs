/*
 * Scores and breaks a honey pot the first time the piglet hits it, spawning the broken-pot prefab
 * from Resources and playing its sound. A hit from anything other than the ground or another pot
 * releases the pot's physics constraints.
 */
using UnityEngine;

public class HunnyScript : MonoBehaviour {

    private Rigidbody2D rb;
    Vector3 difference = new Vector3(-0.1734915F, -0.4103179F);
    private ScoreManager scoreManager;
    private bool alreadyHit;

// Use this for initialization
    void Start () {
        rb = gameObject.GetComponent<Rigidbody2D>();
        alreadyHit = false;
        scoreManager = GameObject.FindGameObjectWithTag("Score Manager").GetComponent<ScoreManager>();
    }
	
    void BreakApart()
    {
        GameObject particle = Instantiate(Resources.Load("Broken Hunny Pot"), transform.position + difference, transform.rotation) as GameObject;
        AudioSource breakingAudio = particle.GetComponent<AudioSource>();
        breakingAudio.Play();
        Destroy(gameObject);
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Piglet" && !alreadyHit)
        {
            // Destroy takes effect only at the end of the frame, so this flag stops several
            // contacts in the same frame from scoring more than once.
            alreadyHit = true;
            scoreManager.score += 100;
            scoreManager.UpdateUI();
            BreakApart();
        }
        else if (coll.gameObject.tag != "Ground" && coll.gameObject.tag != "Pot")
        {
            rb.constraints = RigidbodyConstraints2D.None;
        }
    }
}
