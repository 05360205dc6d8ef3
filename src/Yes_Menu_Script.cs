using UnityEngine;

public class Yes_Menu_Script : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void Update()
    {

    }

    void OnMouseDown()
    {
        // Has no effect when running inside the Unity editor.
        Application.Quit();
    }
}
