/*
 * Scales the object linearly from the scale captured by resize toward the integer targets over
 * timeInterval seconds. On the frame where the interval has passed nothing is written, so the
 * object keeps the scale set on the frame before.
 */
using System;
using UnityEngine;

[Serializable]
public class hometown :  MonoBehaviour
{

		public int scaleX = 17, scaleY = 17, scaleZ = 17;

		public float timeInterval = 8;

		bool actived = false;

		float timeDelta,

		originX, originY, originZ;


		public virtual void Update() {
			if (actived) {
				if (Time.time - timeDelta >= timeInterval) {
					actived = false;
				} else {
					float DScaleX, DScaleY, DScaleZ;

					// With origin 1, target 17 and an interval of 8, the scale is 9 after 4
					// seconds.
					DScaleX = originX + (scaleX - originX) * (Time.time - timeDelta) / timeInterval;
					DScaleY = originY + (scaleY - originY) * (Time.time - timeDelta) / timeInterval;
					DScaleZ = originZ + (scaleZ - originZ) * (Time.time - timeDelta) / timeInterval;

					transform.localScale = new Vector3(DScaleX, DScaleY, DScaleZ);
				}
			}
		}

		public virtual void resize() {
			actived = true;
			timeDelta = Time.time;

			originX = transform.localScale.x;
			originY = transform.localScale.y;
			originZ = transform.localScale.z;
		}
		
		public virtual void Animate() {

		}
}
