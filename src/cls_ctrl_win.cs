/*
 * Shows or hides the win object every frame to mirror _state.
 */
using UnityEngine;

public class cls_ctrl_win : MonoBehaviour {
	public bool _state;

	public GameObject _you_win;

	void Update () {
		_you_win.SetActive (_state);
	}
}
