/*
 * Runs the intro slideshow on three textured quads: form1 and form2 crossfade through bigImg, and
 * form3 pulses a button prompt until Fly is pressed. Start hides and stops target; pressing Fly
 * tells cam to start and follow it, and the final fade reactivates and resumes target before the
 * component removes itself. count selects the slide stage, and timeBegin marks when that stage
 * started.
 */
using System;
using UnityEngine;

[Serializable]
public class opening : MonoBehaviour
{
    public Texture[] bigImg;
    public Texture button;
    public Texture mask;
    public float[] timeGroup;
    public float maskBegin;
    public float maskEnd;
    public Transform form1;
    public Transform form2;
    public Transform form3;
    public Transform target;
    public Light light1;
    public Camera cam;
    private Color c;
    private int count;
    private float timeBegin;
    private bool begin;
    private Color c3;
    private int factor = 1;
    private bool shift1 = true;

    public virtual void Start()
    {
        c = new Color(1f, 1f, 1f, 0f);
        form1.renderer.material.mainTexture = bigImg[0];
        form2.renderer.material.color = c;
        form1.renderer.material.color = new Color(1f, 1f, 1f, 0.8f);
        form3.renderer.material.mainTexture = button;
        c3 = new Color(1f, 1f, 1f, 0f);
        form3.renderer.material.color = c3;
        target.SendMessage("stop");
        target.gameObject.SetActiveRecursively(false);
        timeBegin = Time.time;
    }

    public virtual void Update()
    {
        if (!begin)
        {
            if (Time.time < timeBegin + timeGroup[0])
            {
                Color color = form1.renderer.material.color;
                // Adds 0.3 alpha in total over timeGroup[0] seconds, taking form1 from 0.8 toward
                // full opacity.
                color.a = form1.renderer.material.color.a + 0.3f * Time.deltaTime / timeGroup[0];
                form1.renderer.material.color = color;
                return;
            }
            if (Input.GetButton("Fly"))
            {
                // No return follows, so stage 0 of the switch also runs in this same frame.
                begin = true;
                timeBegin = Time.time;
                form3.renderer.material.color = Color.clear;
                form2.renderer.material.mainTexture = bigImg[1];
                cam.SendMessage("GameStart");
                cam.SendMessage("SetTarget", target);
            }
            else
            {
                // Pulses the prompt: alpha climbs to 1 over about 3 seconds, then factor flips and
                // it falls back to 0.
                c3.a = c3.a + factor * Time.deltaTime / 3f;
                if (c3.a >= 1f)
                {
                    factor = -1;
                }
                else if (c3.a <= 0f)
                {
                    factor = 1;
                }
                form3.renderer.material.color = c3;
                return;
            }
        }
        switch (count)
        {
            case 0:
                // form2 fades in over form1 across timeGroup[1]; then form1 takes the shown image
                // and form2 is cleared with the next one, so the crossfade repeats.
                c.a = c.a + Time.deltaTime / timeGroup[1];
                form2.renderer.material.color = c;
                if (Time.time > timeBegin + timeGroup[1])
                {
                    form1.renderer.material.mainTexture = bigImg[1];
                    form2.renderer.material.mainTexture = bigImg[2];
                    form2.renderer.material.color = Color.clear;
                    c = new Color(1f, 1f, 1f, 0f);
                    timeBegin = Time.time;
                    count++;
                    return;
                }
                break;
            case 1:
                c.a = c.a + Time.deltaTime / timeGroup[2];
                form2.renderer.material.color = c;
                if (Time.time > timeBegin + timeGroup[2])
                {
                    form1.renderer.material.mainTexture = bigImg[2];
                    form2.renderer.material.color = Color.clear;
                    c = new Color(1f, 1f, 1f, 1f);
                    timeBegin = Time.time;
                    count++;
                    return;
                }
                break;
            case 2:
                // Fades the last image out at 0.6/timeGroup[1] per second, so timeGroup[1] = 3
                // takes 5 seconds from alpha 1 to 0.
                c.a = c.a - 0.6f * Time.deltaTime / timeGroup[1];
                form1.renderer.material.color = c;
                // shift1 makes this happen once: target becomes active when the image is a bit
                // over a quarter faded, before it is gone.
                if (shift1 && c.a < 0.72f)
                {
                    target.gameObject.SetActiveRecursively(true);
                    shift1 = false;
                }
                if (c.a <= 0f)
                {
                    target.SendMessage("resume");
                    target.SendMessage("naviStart");
                    form2.gameObject.SetActiveRecursively(false);
                    form1.gameObject.SetActiveRecursively(false);
                    form3.gameObject.SetActiveRecursively(false);
                    // Destroy takes effect after this Update, so the light below is still switched
                    // off.
                    Destroy(this);
                    light1.enabled = false;
                    return;
                }
                break;
        }
    }
}
