/*
 * Hides its game object TimeEffectActive seconds after every enable, using a MEC wait that is
 * cancelled along with the object.
 */
using MEC;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ActiveEffect : MonoBehaviour
{
    public float TimeEffectActive = 1f;
    private void OnEnable()
    {
        Timing.RunCoroutine(Active().CancelWith(gameObject));
    }
    IEnumerator<float> Active()
    {
        yield return Timing.WaitForSeconds(TimeEffectActive);
        gameObject.SetActive(false);
    }
}
