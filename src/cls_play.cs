/*
 * On click, clears the controller button's state, unpauses and restores normal time.
 */
using UnityEngine;

public class cls_play : MonoBehaviour {
	void OnClick(){
		GameObject.Find("Controller_button").GetComponent<EnableButton>().state=false;
		PauseScript.ispause=false;
		Time.timeScale=1;
	}
}
