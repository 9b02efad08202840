/*
 * Tilts the first child with the pointer. Yaw runs 0..xRange and pitch 0..-yRange degrees, scaled
 * by the pointer's fraction of the screen width and height.
 */
using UnityEngine;

public class CameraTilt : MonoBehaviour {

	public float xRange = 5f;
	public float yRange = 2f;
	private Transform camTransform;

	void Start () {
		
	}
	void Awake () {
		camTransform = transform.GetChild(0);
	}
	
	// Update is called once per frame
	void Update () {
		camTransform.localEulerAngles = new Vector3(-(Input.mousePosition.y / Screen.height) * yRange, Input.mousePosition.x / Screen.width * xRange, 0);
	}
}
