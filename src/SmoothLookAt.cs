/*
 * Turns this object to face target after other updates each frame, either easing toward it by
 * damping or snapping with LookAt. When target is unset it does nothing.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Smooth Look At")]
public class SmoothLookAt : MonoBehaviour
{
    public Transform target;

    public float damping;

    public bool smooth;

    public SmoothLookAt()
    {
        damping = 6f;
        smooth = true;
    }

    public virtual void LateUpdate()
    {
        if (target)
        {
            if (smooth)
            {
                Quaternion rotation = Quaternion.LookRotation(target.position - transform.position);
                // At damping 6 and 60 fps this covers about a tenth of the remaining angle each
                // frame.
                transform.rotation = Quaternion.Slerp(transform.rotation, rotation, Time.deltaTime * damping);
            }
            else
            {
                transform.LookAt(target);
            }
        }
    }

    public virtual void Start()
    {
        if (rigidbody)
        {
            // Freezing rotation keeps physics from turning the body, so only this script sets its
            // facing.
            rigidbody.freezeRotation = true;
        }
    }

    public virtual void Main()
    {
    }
}
