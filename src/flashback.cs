/*
 * Plays five images on a GUITexture, each one tinted grey while its alpha rises and falls.
 * TriggerFlashback shows the first texture and starts the clock. Each Update phase raises alpha
 * during the first half of its shift time and lowers it during the second half, then moves to the
 * next texture and restarts the clock. The last phase only fades in slowly and, after shift5 plus
 * 3 seconds, stops and disables the GUITexture. flashbacks needs at least five entries. TotalTime
 * leaves out those extra 3 seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class flashback : MonoBehaviour
{

		public Texture[] flashbacks;

		public GUITexture form;

		private Color tiltColor;

		float timeCount;

		bool playing;

		int animationPhase;

		public float shift1 = 2, shift2 = 2, shift3 = 2, shift4 = 2, shift5 = 5;
		
		public virtual void Start () {
			// Mid-grey tint with zero alpha keeps the image invisible until playback starts.
			tiltColor = new Color(0.5f, 0.5f, 0.5f, 0);
			
			form.color = tiltColor;
		}
		
		public virtual float TotalTime() {
			return shift1 + shift2 + shift3 + shift4 + shift5;
		}

		public virtual void Update () {
			if (!playing) return;
			
			switch (animationPhase) {
				case 0:
					// With shift1 = 2, alpha gains about 0.4 in the first second and loses about
					// 0.25 in the next, so about 0.15 carries into the second image.
					if (Time.time -timeCount <= shift1 / 2) {
						tiltColor.a = tiltColor.a + 0.8f * Time.deltaTime / shift1;
					} else {
						tiltColor.a = tiltColor.a - 0.5f * Time.deltaTime / shift1;
					}
					form.color = tiltColor;       
					if (Time.time - timeCount > shift1) {
						animationPhase++;
						form.texture = flashbacks[animationPhase];
						timeCount = Time.time;
					}
					break;
				case 1:
					if (Time.time -timeCount <= shift2 / 2) {
						tiltColor.a = tiltColor.a + 0.9f * Time.deltaTime / shift2;
					} else {
						tiltColor.a = tiltColor.a - 0.6f * Time.deltaTime / shift2;
					}
					form.color = tiltColor;       
					if (Time.time - timeCount > shift2) {
						animationPhase++;
						form.texture = flashbacks[animationPhase];
						timeCount = Time.time;
					}
					break;
			    case 2:
					if (Time.time -timeCount <= shift3 / 2) {
						tiltColor.a = tiltColor.a + 1.2f * Time.deltaTime / shift3;
					} else {
						tiltColor.a = tiltColor.a - 1.1f * Time.deltaTime / shift3;
					}
					form.color = tiltColor;       
					if (Time.time - timeCount > shift3) {
						animationPhase++;
						// Alpha is reset to 0.1 here rather than carried over from the previous
						// image.
						tiltColor.a = 0.1f;
						form.texture = flashbacks[animationPhase];
						timeCount = Time.time;
					}

			        break;
				case 3:
					if (Time.time -timeCount <= shift4 / 2) {
						tiltColor.a = tiltColor.a + 0.7f * Time.deltaTime / shift4;
					} else {
						tiltColor.a = tiltColor.a - 0.8f * Time.deltaTime / shift4;
					}
					form.color = tiltColor;       
					if (Time.time - timeCount > shift4) {
						animationPhase++;
						// Starts the final image from zero alpha.
						tiltColor.a = 0;
						form.texture = flashbacks[animationPhase];
						timeCount = Time.time;
					}
					
					break;
				case 4:
					// The final image only brightens; with shift5 = 5, alpha gains about 0.15 * 8
					// / 5 = 0.24 before playback stops.
					tiltColor.a = tiltColor.a + 0.15f * Time.deltaTime / shift5;
					form.color = tiltColor;       
					if (Time.time - timeCount > shift5 + 3) {
						playing = false;
						form.enabled = false;
						timeCount = Time.time;
					}
					break;
					
			}
			
		}

		public virtual void TriggerFlashback() {
			playing = true;
			timeCount = Time.time;
			form.texture = flashbacks[0];
		}
}
