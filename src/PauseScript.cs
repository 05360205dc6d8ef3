/*
 * Clicking it shows the pause menu, raises ispause and stops game time.
 */
using UnityEngine;

public class PauseScript : MonoBehaviour {
	public static bool ispause;

	void OnClick(){
		GameObject.Find("Controller_button").GetComponent<EnableButton>().state=true;
		ispause=true;
		Time.timeScale=0;
	}
}
