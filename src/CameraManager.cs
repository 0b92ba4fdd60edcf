/*
 * Holds the battle camera; the last instance to wake becomes Instance.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
	static CameraManager _instance;
	public Camera Camera;

	public static CameraManager Instance {
		get { return _instance; }
	}

	void Awake () {
		_instance = this;
	}
}
