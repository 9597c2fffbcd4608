using System;
using UnityEngine;

[Serializable]
public class cameraFollow : MonoBehaviour
{
	public Transform target;

	public float followDistance = 12;

	public AudioClip[] tracks;

	bool following = false, angled = false;

	float extraDistance, angleX, angleY, angleZ;

	int track;

	public virtual void Start() {
		audio.clip = tracks[track];
		audio.Play();
	}

	// Keeps behind the target at followDistance plus what moveBack added, facing it, or looks at it
	// from the angles set for a balloon's scene.
	public virtual void Update() {
		if (!following || !target) return;
		transform.rotation = angled ? Quaternion.Euler(angleX, angleY, angleZ) : target.rotation;
		transform.position = target.position - transform.TransformDirection(Vector3.forward) * (followDistance + extraDistance);
	}

	public virtual void GameStart() {
		following = true;
	}

	public virtual void SetTarget(Transform newTarget) {
		target = newTarget;
	}

	public virtual void moveBack(float distance) {
		extraDistance = distance;
	}

	public virtual void moveForward() {
		extraDistance = 0;
		angled = false;
	}

	public virtual void setAX(float angle) {
		angleX = angle;
		angled = true;
	}

	public virtual void setAY(float angle) {
		angleY = angle;
		angled = true;
	}

	public virtual void setAZ(float angle) {
		angleZ = angle;
		angled = true;
	}

	public virtual void SwitchSound() {
		track = (track + 1) % tracks.Length;
		audio.clip = tracks[track];
		audio.Play();
	}
}
