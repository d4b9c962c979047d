/*
 * Plays the assigned clip through the shared SoundManager whenever this object is enabled.
 */
using UnityEngine;

public class SfxEnablePlay : MonoBehaviour
{
	public AudioClip Clip;
	public bool Loop;
	public float Volume = 0.6f;

	private void OnEnable()
	{
		if (Clip != null)
		{
			Singleton<SoundManager>.Instance.PlaySound(Clip, transform.position, Loop);
		}
	}
}
