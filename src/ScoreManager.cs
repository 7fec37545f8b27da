/*
 * Keeps the score and the pot count and writes them to the score and level-end texts. EndLevel
 * shows the level-end menu and plays its sound after a 0.2-second delay.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

	public int score;
	private int numPots;
	private int numPotsBroken;
    public Text scoreText;
    public GameObject levelEndMenu;
    public Text potEndText;
    public Text scoreEndText;
    private AudioSource levelEndSound;


	// Use this for initialization
	void Start () {
		numPots = GameObject.FindGameObjectsWithTag ("Pot").Length;
		numPotsBroken = 0;
        levelEndSound = levelEndMenu.GetComponent<AudioSource>();
		score = 0;
		UpdateUI();
	}

	public void UpdateUI() {
        scoreText.text = "" + score;
        // The broken count is worked out from the score rather than counted: a score of 1300 gives
        // (1300 - 1000) / 100 = 3.
        numPotsBroken = (score - 1000)/ 100;
        potEndText.text = "" + numPotsBroken + "/" + numPots;
        scoreEndText.text = "" + score;
	}

	public void EndLevel() {
        levelEndMenu.SetActive(true);
        levelEndSound.PlayDelayed(.2f);
	}
}
