/*
 * Drives a sprite in two ways. The walk and stop methods broadcast PrePlay and then PlayAnimation
 * with an index to this object and its children. Four endless coroutines move the object one unit
 * per second along world z or x.
 */
using System;
using System.Collections;
using Boo.Lang;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class SpriteControl : MonoBehaviour
{
    public SpriteControl()
    {
    }

    public virtual void WalkLeft()
    {
        gameObject.BroadcastMessage("PrePlay");
        gameObject.BroadcastMessage("PlayAnimation", 0);
    }

    public virtual void WalkRight()
    {
        gameObject.BroadcastMessage("PrePlay");
        gameObject.BroadcastMessage("PlayAnimation", 1);
    }

    public virtual void Stop()
    {
        // Stop sends two PrePlay and PlayAnimation pairs in a row, index 3 and then -1.
        gameObject.BroadcastMessage("PrePlay");
        gameObject.BroadcastMessage("PlayAnimation", 3);
        gameObject.BroadcastMessage("PrePlay");
        gameObject.BroadcastMessage("PlayAnimation", -1);
    }

    public virtual void Update()
    {
    }

    /// <summary>
    /// Each movement coroutine loops forever. It ends only when StopCoroutine is called or the
    /// object is deactivated or destroyed.
    /// </summary>
    public virtual System.Collections.IEnumerator Foreward()
    {
        do
        {
            transform.position += Vector3.forward * Time.deltaTime;
            // Waiting zero seconds resumes on the next frame. Scaling by deltaTime keeps speed
            // frame-independent: 60 frames of 1/60 s move one unit.
            yield return new WaitForSeconds(0);
        }
        while (true);
    }

    public virtual System.Collections.IEnumerator Backward()
    {
        do
        {
        transform.position -= Vector3.forward * Time.deltaTime;
        yield return new WaitForSeconds(0);
        }
        while (true);
    }

    public virtual System.Collections.IEnumerator Left()
    {
        do
        {
        // Left and Backward subtract the axis vector, which mirrors Right and Foreward.
        transform.position -= Vector3.right * Time.deltaTime;
        yield return new WaitForSeconds(0);
        }
        while (true);
    }

    public virtual System.Collections.IEnumerator Right()
    {
        do
        {
        transform.position += Vector3.right * Time.deltaTime;
        yield return new WaitForSeconds(0);
        }
        while (true);
    }

    public virtual void Main()
    {
    }
}
