/*
 * On click, assigns clip to SoundManager's AudioResources source without playing it; a null clip
 * leaves the current clip unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButtonController : MonoBehaviour
{

    public AudioClip clip;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => { TaskOnClick(); });
    }
    /// <summary>
    /// Xét sự kiện Nút được Click
    /// </summary>
    public void TaskOnClick()
    {
        if(clip!=null)
        {
            Singleton<SoundManager>.Instance.AudioResources.clip = clip;
        }

    }
}
