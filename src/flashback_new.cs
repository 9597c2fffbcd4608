/*
 * Shows a series of textures on this object's material, each pulsing in and out, and can drift the
 * object along its local up axis. Start gives each instance a random drift speed and direction.
 * After TriggerFlashback, each phase lasts flashtimes[i] seconds. Once flashcount phases have
 * passed, the object is destroyed. The first phase shows whatever texture the material already
 * has, and flashtimes needs flashcount entries.
 */
using System;
using UnityEngine;

[Serializable]
public class flashback_new : MonoBehaviour
{

		public bool move = true;

		public Texture[] flashbacks;

		private float deltaAlpha = 1.5f;

		private float deltaMove = 0.02f;

		public int flashcount;
	
		private Color tiltColor;
		
		float timeCount;
		
		bool playing;
		
		int animationPhase;
	
		public float[] flashtimes;

		private float moveForward = 1;
		
		public virtual void Start () {
			tiltColor = renderer.material.color;

			if (move) {
				// The drift step becomes a random value up to 0.02 units per frame. The direction
				// is backward with a 70% chance.
				deltaMove *= UnityEngine.Random.value;
				if (UnityEngine.Random.value < 0.7f) {
					moveForward = -1;
				}
			}
		}

		public virtual void Update () {
			if (!playing) return;
			   
			if (Time.time - timeCount < flashtimes[animationPhase]) {
				if (Time.time - timeCount < flashtimes[animationPhase] / 2) {
					// With flashtimes 2, alpha gains 1.5 over the first second and loses 1.5 over
					// the second, ending near where it started.
					tiltColor.a = tiltColor.a + deltaAlpha * Time.deltaTime;
				} else {
					tiltColor.a = tiltColor.a - deltaAlpha * Time.deltaTime;
				}

				renderer.material.color = tiltColor;

				if (move) {
					Vector3 forward = transform.TransformDirection(Vector3.up);
					transform.position = transform.position + moveForward * deltaMove * forward;
				}

			} else {
				// The reset alpha is only written to the material on the next phase's first frame.
				tiltColor.a = 0;
				
				animationPhase++;
				if (animationPhase >= flashcount) {
					renderer.enabled = false;
					Destroy(gameObject);
				} else if (animationPhase < flashcount) {
					renderer.material.mainTexture = flashbacks[animationPhase];
					timeCount = Time.time;
				}
				
			}
		}

		public virtual void TriggerFlashback() {
			playing = true;
			timeCount = Time.time;
		}

}
