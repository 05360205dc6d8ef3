using UnityEngine;

public class Quitgame : MonoBehaviour {
    public GameObject ExitDialog;
    public BoxCollider2D playButtonCollider2D;
    // Use this for initialization
    void Start () {
        iTween.ShakePosition(
            gameObject,
            new Vector3(0.02f, 0.02f),
            8);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnMouseDown()
    {
        ExitDialog.SetActive(true);
        // Turning off the play button's collider stops clicks reaching it while the dialog is
        // open.
        playButtonCollider2D.enabled = false;
    }
}
