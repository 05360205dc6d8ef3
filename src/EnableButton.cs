using UnityEngine;

public class EnableButton : MonoBehaviour {
	public bool state;

	public GameObject _pause_menu;

	void Update () {
		// Applied every frame, as cls_ctrl_win does with its banner.
		_pause_menu.SetActive (state);
	}
}
