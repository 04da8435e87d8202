/*
 * Destroys its game object timeOut seconds after Awake. When detachChildren is set, it unparents
 * the children first so they outlive it.
 */
using System;
using Boo.Lang;
using UnityEngine;

[System.Serializable]
public class TimedObjectDestructor : MonoBehaviour
{
    public float timeOut;

    public bool detachChildren;

    public TimedObjectDestructor()
    {
        timeOut = 1f;
    }

    public virtual void Awake()
    {
        // timeOut is read only here, so later changes have no effect.
        Invoke("DestroyNow", timeOut);
    }

    public virtual void DestroyNow()
    {
        if (detachChildren)
        {
            transform.DetachChildren();
        }

        Destroy(gameObject);
    }

    public virtual void Main()
    {
    }
}
