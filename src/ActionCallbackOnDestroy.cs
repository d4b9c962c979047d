using System;
using UnityEngine;

/// <summary>
/// Runs _Action when this object is destroyed.
/// </summary>
public class ActionCallbackOnDestroy : MonoBehaviour
{
    public Action _Action;

    private void OnDestroy()
    {
        if (_Action != null)
        {
            _Action();
        }
    }
}
