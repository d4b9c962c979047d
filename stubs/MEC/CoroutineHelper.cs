// Stand-in for the CoroutineHelper / Run coroutine helpers (global namespace) that come with the
// coroutine libraries. CoroutineHelper.Instance is a MonoBehaviour on an object made on first use in
// the open scene (made again after that scene is gone); the MovementEffects motions run as its
// coroutines, so its StopAllCoroutines stops them. EngineLoop.Resetting forgets it.
using UnityEngine;

public class CoroutineHelper : MonoBehaviour
{
    private static CoroutineHelper instance;

    static CoroutineHelper()
    {
        EngineLoop.Resetting += () => instance = null;
    }

    public static CoroutineHelper Instance
    {
        get
        {
            if (instance == null) instance = new GameObject("CoroutineHelper").AddComponent<CoroutineHelper>();
            return instance;
        }
    }
}

/// <summary>A job run on CoroutineHelper; the game only declares (unused) fields of this type, so it has no members.</summary>
public class Run
{
}
