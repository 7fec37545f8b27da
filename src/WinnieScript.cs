/*
 * Ends the level when the piglet first hits this character, adding 1000 to the score and showing
 * the level-end menu.
 */
using UnityEngine;

public class WinnieScript : MonoBehaviour {

    private ScoreManager scoreManager;
    private bool hasBeenHit;

	// Use this for initialization
	void Start () {
		scoreManager = GameObject.FindGameObjectWithTag("Score Manager").GetComponent<ScoreManager>();
        hasBeenHit = false;
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Piglet" && !hasBeenHit)
        {
            scoreManager.score += 1000;
            // The object stays in the scene, so this flag keeps later contacts from scoring again.
            hasBeenHit = true;
            scoreManager.UpdateUI();
            scoreManager.EndLevel();
        }
    }
}
