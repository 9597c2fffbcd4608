/*
 * Eases a building's local scale, local position and world rotation from the values captured in
 * Animate toward the inspector targets over timeScale seconds, and can blend its material, swap
 * its shader and make its collider a trigger at the end. TurnClear starts a separate fade toward a
 * clear material over turnTime seconds and then deactivates the object's hierarchy. Both share
 * deltaTime as their start time, so calling one restarts the other's clock. With isColor or
 * shiftMaterial set, Start builds the target material, so it has to run before Animate.
 */
using System;
using UnityEngine;

[Serializable]
public class buildingAnimationScript : MonoBehaviour
{
		bool animated = false, turnClear = false;

		float deltaTime, tmpScaleX, tmpScaleY, tmpScaleZ;

		float originScaleX,
		originScaleY,
		originScaleZ,
		originpX,
		originpY,
		originpZ,
		originrX,
		originrY,
		originrZ,
		px,
		py,
		pz,
		dx,
		dy,
		dz,
		rx,
		ry,
		rz;

		public bool makeTrigger, isColor, move, scale, rotate, shiftMaterial;

		public bool isvisible = true;

		public float scaleX = 1, scaleY = 1, scaleZ = 1;

		public float timeScale = 12;

		public float pX, pY, pZ, rX, rY, rZ;

		public Color transColor;

		public Shader transShader, clearShader;

		Material originMaterial;

		Material material;

		float turnTime = 18f;
		// Use this for initialization
		public virtual void Start ()
		{
			// isColor replaces the inspector shader and colour with a white Specular material and
			// lengthens the animation to 18 seconds.
			if (isColor) {
				originMaterial = renderer.material;
				transShader = Shader.Find("Specular");
				material = new Material(transShader);
				material.color = Color.white;
				transColor = Color.white;
				timeScale = 18;
			} else {
				if (shiftMaterial) {
					originMaterial = renderer.material;
					material = new Material(transShader);
					material.color = transColor;
				}
			}
		}
	
		// Update is called once per frame
		public virtual void Update ()
		{
				float phase = 0;

				if (animated) {
						// Eases out from 0 toward 1 over timeScale seconds; with timeScale 12 and
						// 6 seconds elapsed, phase = sin(pi/4) ≈ 0.707.
						phase = Mathf.Sin(0.5f * Mathf.PI * (Time.time - deltaTime) / timeScale);

						if (scale) {
								tmpScaleX = originScaleX + (scaleX - originScaleX) * phase;
								tmpScaleY = originScaleY + (scaleY - originScaleY) * phase;
								tmpScaleZ = originScaleZ + (scaleZ - originScaleZ) * phase;

								transform.localScale = new Vector3(tmpScaleX, tmpScaleY, tmpScaleZ);
						}

						if (move) {
								px = originpX + (pX - originpX) * phase;
								py = originpY + (pY - originpY) * phase;
								pz = originpZ + (pZ - originpZ) * phase;

								transform.localPosition = new Vector3(px, py, pz);
						}

						if (rotate) {
								// Each Euler component is interpolated on its own, so going from
								// 10 to 350 degrees turns through 340 degrees, not 20.
								rx = originrX - (originrX - rX) * phase;
								ry = originrY - (originrY - rY) * phase;
								rz = originrZ - (originrZ - rZ) * phase;

								transform.rotation = Quaternion.Euler(rx, ry, rz);
						}

						if (shiftMaterial) {
								// Blends the current material toward the target by at most 0.01
								// each frame, so the change builds up over many frames.
								renderer.material.Lerp(originMaterial, material, 0.01f * phase);
						}

						// Ends the animation on the first frame where the elapsed time reaches
						// timeScale, then applies the final trigger and shader state once.
						if (Time.time - deltaTime >= timeScale) {
								animated = false;

								if (makeTrigger)
										collider.isTrigger = true;

								if (shiftMaterial) {
										renderer.material.shader = transShader;
										renderer.material.color = transColor;
								}

						}

				}

				if (turnClear) {
						// Uses the same easing over turnTime with a blend factor of up to 0.03;
						// deactivating the object also stops further Update calls.
						phase = Mathf.Sin(0.5f * Mathf.PI * (Time.time - deltaTime) / turnTime);
						renderer.material.Lerp(originMaterial, material, 0.03f * phase);
						if (Time.time - deltaTime >= turnTime) {
								gameObject.SetActiveRecursively(false);
						}
				}
		}
	public virtual void Animate() {
		// Calls are ignored while an animation runs, and an object marked invisible is hidden
		// instead of animated.
		if (!animated) {
			if (!isvisible) {
				this.transform.gameObject.active = false;
			} else {
				animated = true;
				deltaTime = Time.time;
				
				// Records the starting values that every Update interpolates from.
				originScaleX = tmpScaleX = transform.localScale.x;
				originScaleY = tmpScaleY = transform.localScale.y;
				originScaleZ = tmpScaleZ = transform.localScale.z;
				
				originpX = px = transform.localPosition.x;
				originpY = py = transform.localPosition.y;
				originpZ = pz = transform.localPosition.z;
				
				// World Euler angles are captured, matching the world rotation that Update
				// assigns.
				originrX = rx = transform.eulerAngles.x;
				originrY = ry = transform.eulerAngles.y;
				originrZ = rz = transform.eulerAngles.z;
			}
		}
	}
	
	public virtual void TurnClear() {
		turnClear = true;
		deltaTime = Time.time;
		// Puts the current material on a transparent shader at 60% alpha, keeps it as the blend
		// start and sets a fully clear material as the blend target.
		clearShader = Shader.Find("Transparent/Diffuse");
		renderer.material.shader = clearShader;
		renderer.material.color = new Color(renderer.material.color.r, renderer.material.color.g, renderer.material.color.b, 0.6f);
		originMaterial = this.renderer.material;
		material = new Material(clearShader);
		material.color = Color.clear;
	}
}
