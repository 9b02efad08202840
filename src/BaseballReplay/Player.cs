/*
 * Moves a runner marker along a path of points and tracks whether it stands on home plate. Each
 * frame, Update casts a ray straight down. A HomePlate hit sets onHomePlate. A HomeStretch hit
 * asks every entry in otherPlayers to hide its name, and HideName acts only for players already on
 * home plate. MoveTo is a coroutine that waits the given delay, then eases toward each position in
 * turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace BaseballReplay {

	public class Player : MonoBehaviour {
		
		private float moveSpeed = 6.0f;
		private float moveDelay;
		public bool onHomePlate;
		public IList<Player> otherPlayers;
		
		// Use this for initialization
		void Start () {
			
		}
		
		// Update is called once per frame
		void Update () {
			
			if (gameObject.activeSelf) {
				// Test if we are on home plate
				
				RaycastHit hit = new RaycastHit();
				// Reset every frame, so the flag stays true only while the downward ray keeps
				// hitting HomePlate.
				onHomePlate = false;
				if (Physics.Raycast (this.transform.position, -Vector3.up, out hit, 100.0f)) {
					if (hit.collider.CompareTag("HomePlate")) {
						onHomePlate = true;
					} else if (hit.collider.CompareTag("HomeStretch")) {
						// Hide other player names since they will overlap
						for (int i = 0; i < otherPlayers.Count; i++) {
							otherPlayers[i].HideName();
						}
					}
				}
			}
		}
		
		public void HideName() {
			if (onHomePlate && gameObject.activeSelf) {
				// The name is hidden by clearing the GameObject's name.
				gameObject.name = string.Empty;
			}
		}
		
		public IEnumerator MoveTo(PlayerMovement playerMovement) {
			
			// Speed scales inversely with delay: a 0.5 s delay gives 10, and a 2 s delay gives
			// 2.5.
			moveSpeed = 5.0f / playerMovement.delay;
			moveDelay = playerMovement.delay;
			
			yield return new WaitForSeconds(moveDelay);
			
			int moveIndex = 0;
			float moveTime = Time.time;
			// The loop has no exit. After the last point it keeps easing toward that point every
			// frame.
			while(true) {
				transform.position = Vector3.Lerp(transform.position, playerMovement.positions[moveIndex], Time.deltaTime * moveSpeed);
				yield return null;
				
				// Moves on once 80% of the delay has passed since the last switch. For example,
				// with a 1 s delay it advances after 0.8 s. The index stops at the last point.
				if ((Time.time - moveTime) > moveDelay * 0.8f && moveIndex < (playerMovement.positions.Length - 1)) {
					moveTime = Time.time;
					moveIndex++;
				}
			}
		}
	}
	
	/// <summary>
	/// Pairs a path of world positions with a delay. MoveTo uses the delay as the initial wait and
	/// also to set speed and step timing.
	/// </summary>
	public class PlayerMovement {
		public Vector3[] positions;
		public float delay;
		
		public PlayerMovement(Vector3[] p, float d) {
			positions = p;
			delay = d;
		}
		
	}
}
