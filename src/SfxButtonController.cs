/*
 * Plays clip at this object's position through Gamemanager on click; with IsRemoveListener set,
 * Start adds no listener, so TaskOnClick runs only when invoked directly.
 */
using UnityEngine;
using UnityEngine.UI;

public class SfxButtonController : MonoBehaviour
{
    public AudioClip clip;
    [Range(0f, 1f)]
    public float volume;
    public bool IsRemoveListener;
    void Start()
    {
        if (!IsRemoveListener)
        {
            GetComponent<Button>().onClick.AddListener(()=>{TaskOnClick();});
        }
    }

    /// <summary>
    /// Xét sự kiện Nút được Click
    /// </summary>
    public void TaskOnClick()
    {
        
        Singleton<Gamemanager>.Instance.PlayAudio(clip, volume, this.transform.position);
    }
}
