/*
 * Swirls a textured object around target: each frame it steps one of two angles by a random amount
 * and places the object at an offset from target built from those angles.
 */
using System;
using UnityEngine;

[Serializable]
public class petalbehavior : MonoBehaviour
{
    public Transform target;
    public float distance = 1.5f;
    public bool rotateX = true;
    public bool rotateY = true;
    public float deltaAngle = 5f;
    public float angleX;
    public float angleY;
    public Texture2D texturePetal;
    private bool moveX;

    public virtual void Start()
    {
        transform.renderer.material.mainTexture = texturePetal;
    }

    public virtual void Update()
    {
        if (!target)
        {
            return;
        }
        // This is the largest step in degrees; deltaAngle 5 at 60 frames per second gives
        // 5*(1/60)*150 = 12.5.
        float maxStep = deltaAngle * Time.deltaTime * 150f;
        if (moveX && rotateX)
        {
            angleX += UnityEngine.Random.value * maxStep;
        }
        else if (!moveX && rotateY)
        {
            angleY += UnityEngine.Random.value * maxStep;
        }
        // Toggling the flag makes angleX and angleY each advance on every other frame.
        moveX = !moveX;
        if (angleX == 0f || angleX == 360f)
        {
            angleX += UnityEngine.Random.value;
        }
        if (angleY == 0f || angleY == 360f)
        {
            angleY += UnityEngine.Random.value;
        }
        // The object faces target from its previous spot and is then moved to distance from it.
        transform.LookAt(target);
        transform.position = target.position + new Vector3(
            Mathf.Cos(angleX * Mathf.Deg2Rad) * Mathf.Cos(angleY * Mathf.Deg2Rad) * distance,
            Mathf.Sin(angleX * Mathf.Deg2Rad) * Mathf.Cos(angleY * Mathf.Deg2Rad) * distance,
            Mathf.Sin(angleY * Mathf.Deg2Rad) * distance);
    }
}
