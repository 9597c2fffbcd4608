/*
 * Makes the object chase target: after waitTime it eases in from its starting distance to a point
 * just behind target, then sticks to target while target moves little per frame. move marks a
 * running chase, chased marks that the wait is over, and pposition holds target's position from
 * the previous frame.
 */
using System;
using UnityEngine;

[Serializable]
public class petalGroup : MonoBehaviour
{
    public Transform target;
    public float maxTime = 0.02f;
    public float waitTime = 0.001f;
    public float distanceTolerance = 0.05f;
    public float scaleFactor = 0.025f;
    private float startTime;
    private bool move = true;
    private bool chased;
    private bool reached;
    private float dist;
    private Vector3 pposition;
    private float tolerance = 0.2f;

    public virtual void Update()
    {
        if (!move)
        {
            dist = Vector3.Distance(transform.position, target.position);
            // While idle, the object snaps onto target if it is close or target moved under
            // tolerance since last frame; otherwise a new chase starts from the current position.
            if (dist < 1.5f * distanceTolerance || move || Vector3.Distance(pposition, target.position) < tolerance)
            {
                transform.position = target.position;
            }
            else
            {
                startTime = Time.time;
                move = true;
                chased = false;
                reached = false;
            }
        }
        else
        {
            float elapsed = Time.time - startTime;
            if (!chased && elapsed < waitTime)
            {
                return;
            }
            if (!chased && elapsed >= waitTime)
            {
                chased = true;
                startTime = Time.time;
                dist = Vector3.Distance(transform.position, target.position);
            }
            else
            {
                transform.LookAt(target);
                transform.position = target.position;
                // LookAt ran before the snap, so direction points from the previous position
                // toward target, and the object is set back along it.
                Vector3 direction = transform.TransformDirection(Vector3.forward);
                if (!reached && elapsed > maxTime)
                {
                    reached = true;
                }
                float ease = 0f;
                if (!reached)
                {
                    // Eases the trail distance from dist to 0 over maxTime; with dist 2 at half of
                    // maxTime, cos(pi/4) gives 1.41, plus 0.1 gives 1.51.
                    ease = Mathf.Cos(0.5f * Mathf.PI * (elapsed / maxTime));
                }
                float offset = dist * ease;
                offset += 2f * distanceTolerance;
                // The chase ends only once the offset nears its floor of 2*distanceTolerance and
                // target moved at most tolerance last frame.
                if (offset < 3f * distanceTolerance && Vector3.Distance(pposition, target.position) <= tolerance)
                {
                    move = false;
                    startTime = 0f;
                }
                transform.position = transform.position - direction * offset;
            }
        }
        pposition = target.position;
    }
}
