/*
 * Switches scenes: holding Escape loads Menu, and clicking this object loads the scene chosen by
 * its tag.
 */
using UnityEngine;

public class next_back : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// GetKey stays true on every frame the key is held.
		if (Input.GetKey(KeyCode.Escape))
		{
			Application.LoadLevel("Menu");
		}
	}
	void OnMouseDown()
	{
		// An unmatched tag loads nothing, and next3 wraps back to Huongdan1.
		if(gameObject.tag=="next1"){
			Application.LoadLevel("Huongdan2");
		}
		if(gameObject.tag=="next2"){
			Application.LoadLevel("Huongdan3");
		}
		if(gameObject.tag=="next3"){
			Application.LoadLevel("Huongdan1");
		}
		if(gameObject.tag=="back1"){
			Application.LoadLevel("Menu");
		}
		if(gameObject.tag=="back2"){
			Application.LoadLevel("Menu");
		}
		if(gameObject.tag=="back3"){
			Application.LoadLevel("Menu");
		}
	}
}
