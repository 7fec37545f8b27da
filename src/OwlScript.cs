/*
 * Holds an owl's bomb. At start it records where the placed bomb sits and destroys it. ResetBomb
 * spawns a new bomb from Resources at that spot as the owl's child, and DropBomb hides the wing
 * and makes the bomb's body non-kinematic so it falls.
 */
using UnityEngine;

public class OwlScript : MonoBehaviour {

    public GameObject wing;
    public GameObject bomb;
    private GameObject player;
    private Vector3 bombPos;
    private Vector3 startPos;
    private Vector3 lastPos;
    private float timeStart;
    private bool hasBomb;
    private int bombType;

    // Use this for initialization
    void Start()
    {
        bombPos = bomb.transform.position;
        Destroy(bomb);
    }

    void DropBomb()
    {
        timeStart = Time.time;
        wing.SetActive(false);
        bomb.GetComponent<Rigidbody2D>().isKinematic = false;
        hasBomb = false;
    }


    void ResetBomb()
    {
        hasBomb = true;
        // Starting from the default 0, bombType cycles 1, 2, 0, 1 and so on, so every third bomb
        // is white and is placed 0.6 units higher.
        bombType = (bombType + 1) % 3;
        if (bombType == 2)
        {
            bomb = (GameObject)Instantiate(Resources.Load("WhiteBomb"));
            bomb.transform.Translate(transform.position);
            bomb.transform.SetParent(transform);

            bomb.transform.position = bombPos + new Vector3(0, 0.6F, 0);
        }
        else
        {
            bomb = (GameObject)Instantiate(Resources.Load("BlackBomb"));
            bomb.transform.Translate(transform.position);
            bomb.transform.SetParent(transform);
            bomb.transform.position = bombPos;
        }
    }

    void Update() {

    }
}
