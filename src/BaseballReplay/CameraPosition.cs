using UnityEngine;

namespace BaseballReplay {
	/// <summary>
	/// Keys 1..N jump to cameraPositions[N-1]; currentCameraAngle is 1-based to match the key.
	/// </summary>
	public class CameraPosition : MonoBehaviour {
		public Transform[] cameraPositions;
		public int currentCameraAngle = 1;

		// Update is called once per frame
		void Update () {
			// Loop runs 1..Length inclusive, up to 9, so each index maps to its number key;
			// positions past the ninth have no key.
			for (int i = 1; i < cameraPositions.GetLength(0) + 1 && i <= 9; i++) {
				if (Input.GetKeyDown(i.ToString())) {
					this.transform.position = cameraPositions[i - 1].position;
					this.transform.rotation = cameraPositions[i - 1].rotation;
					currentCameraAngle = i;
				}
			}
		}

		public void NextAngle() {
			// Wraps from the last angle back to 1; with an empty array the index below is out of
			// range.
			currentCameraAngle = currentCameraAngle + 1;
			if (currentCameraAngle > cameraPositions.GetLength(0)) {
				currentCameraAngle = 1;
			}
			this.transform.position = cameraPositions[currentCameraAngle - 1].position;
			this.transform.rotation = cameraPositions[currentCameraAngle - 1].rotation;
		}
	}
}
