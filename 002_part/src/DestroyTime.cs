/*
 * Waits time seconds after start, then stops this object's particle emitter from emitting.
 */
using System;
using UnityEngine;

[Serializable]
public class DestroyTime : MonoBehaviour
{
    public float time;

    public virtual System.Collections.IEnumerator Start()
    {
        yield return new WaitForSeconds(time);
        particleEmitter.emit = false;
    }
}
