/*
 * When the cube hits an object named Target, it reports the seconds since Start to the demo, with
 * a flag that is true only on the first such hit.
 */
using UnityEngine;

public class UniWebViewCube : MonoBehaviour {
	
	public UniWebDemo webViewDemo;
	
	private float startTime;
	private bool firstHit = true;
	
	public UniWebViewCube() {
	}
	
	private void Start() {
		startTime = Time.time;
	}
	
	private void OnCollisionEnter(Collision col) {
		if (col.gameObject.name == "Target") {
			webViewDemo.ShowAlertInWebview(Time.time - startTime, firstHit);
			firstHit = false;
		}
	}
}
