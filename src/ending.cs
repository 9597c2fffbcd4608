/*
 * Plays a two-step ending fade. EndBegin activates both display objects, makes them fully
 * transparent, gives them the first two textures of bigImg and turns on light1. Update then fades
 * form1 in over timeGroup[0] seconds, and next fades form1 out while form2 fades in over
 * timeGroup[1] seconds. After the second step count is 2 and Update changes nothing more. bigImg
 * and timeGroup each need at least two entries.
 */
using System;
using UnityEngine;

[Serializable]
public class ending : MonoBehaviour
{
	int count = 0;
	float timeBegin;

	public Texture[] bigImg;

	public float[] timeGroup;

	public Transform form1, form2;

	bool begin = false;

	public Light light1;
	public virtual void Update () {
		if (!begin) return;
		switch (count) {
		case 0:
			Color b = form1.renderer.material.color;
			// Adds deltaTime/timeGroup[0] each frame, so alpha rises by about 1 over the step; at
			// 2 seconds and 60 fps that is about 0.0083 a frame.
			b.a += Time.deltaTime / timeGroup[0];
			form1.renderer.material.color = b;
			
			if (Time.time > timeBegin + timeGroup[0]) {
				count++;
				timeBegin = Time.time;
			}
			break;
		case 1:
			b = form1.renderer.material.color;
			// form1 fades at the first step's rate, so if timeGroup[1] is shorter it is still
			// partly visible when the step ends.
			b.a -= Time.deltaTime / timeGroup[0];
			form1.renderer.material.color = b;
			
			Color d = form2.renderer.material.color;
			d.a += Time.deltaTime / timeGroup[1];
			form2.renderer.material.color = d;
			
			if (Time.time > timeBegin + timeGroup[1]) {
				count++;
				timeBegin = Time.time;
			}
			break;
		}
	}
	
	public virtual void EndBegin() {
		begin = true;
		timeBegin = Time.time;
		
		form1.gameObject.SetActiveRecursively(true);
		form2.gameObject.SetActiveRecursively(true);
		
		form1.renderer.material.color = new Color(1,1,1,0);
		form2.renderer.material.color = new Color(1,1,1,0);
		
		form1.renderer.material.mainTexture = bigImg[0];
		form2.renderer.material.mainTexture = bigImg[1];
		
		light1.enabled = true;
	}
}
