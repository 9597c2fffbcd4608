/*
 * A floating balloon bobs in place until something enters its trigger, then runs a timed sequence
 * of flags: doFlashback, then preTrigger, then triggered, then fogRetrive. Entering the trigger
 * stops the visitor, moves the camera and saves the current fog settings. After deltaTime and then
 * flashbackTime, the flashback object, particles, buildings and lights are started and the balloon
 * begins to rise while the fog thins and turns white. After timeInterval the fog eases back to the
 * saved values, and the balloon hands off to nextBaloom and resumes the visitor.
 */
using System;
using UnityEngine;

[Serializable]
public class BalloonBehavior : MonoBehaviour
{
	private bool preTrigger = false,
		triggered = false,
		doFlashback = false;

	private float timeStart;

	private Collider target;

	private float curSpeed = 0;
	private float fogDensity,
		fogDamping = 0.5f;

	private Color fogC;

	private bool fogRetrive = false;

	/// <summary>
	/// heightNum frames up and heightNum frames down make one bob cycle, so the balloon ends each
	/// cycle where it started.
	/// </summary>
	private int heightNum = 60,
		heightCount;

	private float heightDamp = 0.02f;

	public bool changeAngleX = true, changeAngleY = true, changeAngleZ = true;

	public Transform[] blackbuildings, colorbuildings, petals;

	public ParticleEmitter[] particles;

	public Light[] slight, colorLight;

	public Transform flashback, nextBaloom;

	public Light spotLight;

	public Camera camerA;

	public float timeInterval, caX, caY, caZ, distance = 8, shortDist = 2;

	public float deltaTime = 0.5f,

		maxSpeed = 0.3f,

		speedDamping = 0.01f,

		flashbackTime = 10f;

	public virtual void Update() {
		// Bobbing runs only while the balloon is idle, with no sequence flag set.
		if (!preTrigger && !triggered && !fogRetrive && !doFlashback) {
			heightCount++;
			if (heightCount <= heightNum) {
				Vector3 localPosition = transform.localPosition;
				localPosition.y = localPosition.y + heightDamp;
				transform.localPosition = localPosition;
			} else {
				Vector3 localPosition = transform.localPosition;
				localPosition.y = localPosition.y - heightDamp;
				transform.localPosition = localPosition;
			}
			// With heightNum 60, frames 1 to 60 raise y by 0.02 each and frames 61 to 120 lower it
			// by the same amount, for a net change of zero before the count resets.
			if (heightCount == 2 * heightNum) heightCount = 0;
		}

		if (doFlashback) {
			// Resetting timeStart at each step lets every phase measure its own duration from the
			// end of the previous phase.
			if (Time.time - timeStart >= deltaTime) {
				timeStart = Time.time;
				preTrigger = true;
				doFlashback = false;
			}
		} else if (preTrigger) {
			if (Time.time - timeStart >= flashbackTime) {
				timeStart = Time.time;
				preTrigger = false;
				triggered = true;

				camerA.SendMessage("SwitchSound");

				flashback.gameObject.SetActiveRecursively(true);
				flashback.SendMessage("Animate");
				flashback.BroadcastMessage("TriggerFlashback");

				camerA.SendMessage("moveBack", distance);

				for (int j = 0; j < particles.Length; ++j) {
					particles[j].emit = true;
				}

				for (int j = 0; j < blackbuildings.Length; ++j) {
					blackbuildings[j].SendMessage("Animate");
				}

				for (int j = 0; j < slight.Length; ++j) {
					slight[j].enabled = true;
				}

				for (int j = 0; j < colorLight.Length; ++j) {
					colorLight[j].enabled = true;
				}

				spotLight.enabled = false;
			}
		} else if (triggered) {
			// The small interpolation factor makes the speed climb gradually toward maxSpeed. The
			// speed is added once per frame, so how fast the balloon rises depends on frame rate.
			curSpeed = Mathf.Lerp(curSpeed, maxSpeed, speedDamping * Time.deltaTime);
			Vector3 position = transform.position;
			position.y = position.y + curSpeed;
			transform.position = position;

			// The fog eases toward 40 percent of the saved density while its colour eases toward
			// white.
			RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, 0.4f * fogDensity, 2 * fogDamping * Time.deltaTime);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, Color.white, 2 * fogDamping * Time.deltaTime);

			for (int j = 0; j < slight.Length; ++j) {
				slight[j].intensity = Mathf.Lerp(slight[j].intensity, 0, 0.7f * fogDamping * Time.deltaTime);
				Vector3 lightPosition = slight[j].transform.position;
				lightPosition.y = lightPosition.y - 0.05f * maxSpeed;
				slight[j].transform.position = lightPosition;
			}

			for (int j = 0; j < colorLight.Length; ++j) {
				colorLight[j].intensity = Mathf.Lerp(colorLight[j].intensity, 8, fogDamping * Time.deltaTime);
			}

			if (Time.time - timeStart >= timeInterval) {

				camerA.SendMessage("moveForward");

				for (int j = 0; j < petals.Length; ++j) {
					petals[j].gameObject.SetActiveRecursively(true);
				}

				triggered = false;

				for (int j = 0; j < particles.Length; ++j) {
					particles[j].emit = false;
				}

				for (int j = 0; j < slight.Length; ++j) {
					slight[j].enabled = false;
				}

				fogRetrive = true;
			}
		}

		if (fogRetrive) {
			RenderSettings.fogDensity = Mathf.Lerp(RenderSettings.fogDensity, fogDensity, fogDamping * Time.deltaTime);
			RenderSettings.fogColor = Color.Lerp(RenderSettings.fogColor, fogC, fogDamping * Time.deltaTime);

			// The fog is restored from a thinner value. For example, with a saved density of 0.05
			// it snaps back once the current density passes 0.045.
			if (fogDensity - RenderSettings.fogDensity < 0.1f * fogDensity) {
				RenderSettings.fogDensity = fogDensity;
				RenderSettings.fogColor = fogC;
				fogRetrive = false;

				// This balloon is deactivated and its collider destroyed, so it cannot trigger
				// again. Control passes to nextBaloom.
				gameObject.SetActiveRecursively(false);
				nextBaloom.gameObject.SetActiveRecursively(true);
				flashback.gameObject.SetActiveRecursively(false);
				nextBaloom.SendMessage("TurnOn");
				target.SendMessage("resume");
				target.SendMessage("naviStart");
				Destroy(collider);
			}
		}

	}

	public virtual void OnTriggerEnter (Collider other) {
		other.SendMessage("stop");
		other.SendMessage("switchBalloon");

		camerA.SendMessage("moveBack", shortDist);
		camerA.SendMessage("setAX", caX);
		camerA.SendMessage("setAY", caY);
		camerA.SendMessage("setAZ", caZ);

		// The fog settings are saved here, before any phase changes them, so that fogRetrive can
		// restore them later.
		fogDensity = RenderSettings.fogDensity;
		fogC = RenderSettings.fogColor;
		timeStart = Time.time;
		doFlashback = true;
		target = other;
	}



	public virtual void TurnOn() {
		spotLight.enabled = true;
	}
}
