using UnityEngine;
using System.Collections;

/// <summary>
/// The menu. WaitSecFix waits a second, then places it in front of the camera's current view,
/// facing the camera.
/// </summary>
public class LookAtCamCube : MonoBehaviour {

	private static LookAtCamCube _instance;
	public static LookAtCamCube Instance { get { return _instance; } }
	void Awake() { _instance = this; }

	public Transform cam;
	public float distance = 3f;

	public IEnumerator WaitSecFix(){
		yield return new WaitForSeconds (1f);
		transform.position = cam.position + cam.forward * distance;
		transform.rotation = Quaternion.LookRotation (cam.forward, Vector3.up);
	}
}
