using System;
using Boo.Lang;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class DestroyTime : MonoBehaviour
{
    public float time;

    public DestroyTime()
    {
    }

    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(time);
        // Only stops new particles after `time` seconds; the object itself is never destroyed
        // here.
        particleEmitter.emit = false;
    }

    public virtual void Main()
    {
    }
}
