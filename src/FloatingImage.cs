using UnityEngine;

/// <summary>
/// Drives a legacy Animation component on the same object, fetched in Awake, so Play can run
/// as soon as it has activated the object.
/// </summary>
public class FloatingImage : MonoBehaviour {
	private Animation Animators;

	private void Awake() {
		Animators = GetComponent<Animation>();
	}

	public void Hide() {
	}

	public void Show() {
	}


	public void Play() {
		if (!gameObject.activeSelf) gameObject.SetActive(true);

		if (!Animators.isPlaying) Animators.Play();
	}

	[ContextMenu("play")]
	public void Play2() {
		if (!Animators.isPlaying) Animators.Play();
	}

	public void Stop2() {
		if (Animators.isPlaying) Animators.Stop();
	}

	/// <summary>
	/// Stop also hides the object, and Play re-activates it first, so Play works after Stop.
	/// </summary>
	public void Stop() {
		Animators.Stop();
		gameObject.SetActive(false);
	}
}
