using UnityEngine;

public class Youwin : MonoBehaviour {
    public bool iswin;
	// Use this for initialization
	void Start () {
        iTween.ShakePosition(
           gameObject,
           new Vector3(0.02f, 0.02f),
            1.5f);
        iswin = false;
	}
	
	// Update is called once per frame
	void Update () {

        // Runs every frame, so a new 1.5-second shake starts each frame while enabled.
        iTween.ShakePosition(
            gameObject,
            new Vector3(0.02f, 0.02f),
             1.5f);
	}
}
