/*
 * Scales the material's _Outline value by distance to target: none closer than shortDistance, the
 * value read at Start beyond longDistance, and linear in between.
 */
using System;
using UnityEngine;

[Serializable]
public class lineShift : MonoBehaviour
{
    public Transform target;
    public float shortDistance = 25f;
    public float longDistance = 100f;
    private float defaultLines;

    public virtual void Start()
    {
        defaultLines = transform.renderer.material.GetFloat("_Outline");
    }

    public virtual void Update()
    {
        float distance = Vector3.Distance(transform.position, target.position);
        if (distance < shortDistance)
        {
            transform.renderer.material.SetFloat("_Outline", 0f);
        }
        else if (distance > longDistance)
        {
            transform.renderer.material.SetFloat("_Outline", defaultLines);
        }
        else
        {
            // At 62.5 units with the defaults 25 and 100, this gives (62.5-25)/75, half the
            // starting outline.
            transform.renderer.material.SetFloat("_Outline", defaultLines * (distance - shortDistance) / (longDistance - shortDistance));
        }
    }
}
