/*
 * Plays the opening text sequence: a title fades in while the fog thins, then two control hints
 * each fade in on a timer, and the fly button ends it. Start sends stop to sora and the finish
 * sends resume; timeDelta marks when the current card began, and count, from 0 to 2, says which
 * card is showing.
 */
using System;
using UnityEngine;

[Serializable]
public class instruction : MonoBehaviour
{
    public GUIText text;
    public Transform sora;
    private Color transColor;
    private float timeDelta;
    private float timeLength = 5f;
    private int count;
    private bool begin;

    public virtual void Start()
    {
        text.text = "EXODUS";
        text.fontSize = 30;
        text.font.material.color = Color.clear;
        transColor = new Color(0.1f, 0.1f, 0.1f, 1f);
        sora.SendMessage("stop");
        begin = true;
        timeDelta = Time.time;
        RenderSettings.fogDensity = 0.08f;
    }

    public virtual void Update()
    {
        if (!begin)
        {
            return;
        }
        if (count == 0)
        {
            // Fog thins linearly during the title card only, from 0.08 at its start to 0.005 after
            // timeLength, e.g. 0.08 - 0.075*2.5/5 = 0.0425 at 2.5 seconds.
            RenderSettings.fogDensity = 0.08f - 0.075f * (Time.time - timeDelta) / timeLength;
        }
        if (Time.time - timeDelta > timeLength)
        {
            if (count != 2)
            {
                if (count == 0)
                {
                    text.text = "Use Joystick or direction buttons to rotate";
                    text.font.material.color = Color.clear;
                    transColor = new Color(0.1f, 0.1f, 0.1f, 1f);
                    text.fontSize = 20;
                    text.pixelOffset = new Vector2(-168.5721f, -9.330306f);
                }
                else if (count == 1)
                {
                    text.text = "Press 'X'(on game controller) or 'Shift' to fly";
                    text.font.material.color = Color.clear;
                    transColor = new Color(0.1f, 0.1f, 0.1f, 1f);
                }
                count++;
                timeDelta = Time.time;
            }
        }
        else
        {
            // Lerp clamps its factor, so with the doubled rate each card reaches full dark grey
            // halfway through timeLength, at 2.5 seconds by default.
            text.font.material.color = Color.Lerp(Color.clear, transColor, 2 * (Time.time - timeDelta) / timeLength);
        }
        // The fly button counts from the moment the second hint appears; disabling the component
        // stops Update for good.
        if (count == 2 && Input.GetButton("Fly"))
        {
            sora.SendMessage("resume");
            text.enabled = false;
            enabled = false;
            begin = false;
        }
    }
}
