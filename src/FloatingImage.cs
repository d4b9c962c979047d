using UnityEngine;

/// <summary>
/// Drives a legacy Animation component on the same object, fetched in Awake, so Play can run
/// as soon as it has activated the object.
/// </summary>
public class FloatingImage : MonoBehaviour {
	private Animation _animation;

	private void Awake() {
		_animation = GetComponent<Animation>();
	}

	public void Hide() {
	}

	public void Show() {
	}


	public void Play() {
		if (!gameObject.activeSelf) gameObject.SetActive(true);

		if (!_animation.isPlaying) _animation.Play();
	}

	[ContextMenu("play")]
	public void Play2() {
		if (!_animation.isPlaying) _animation.Play();
	}

	public void Stop2() {
		if (_animation.isPlaying) _animation.Stop();
	}

	/// <summary>
	/// Stop also hides the object, and Play re-activates it first, so Play works after Stop.
	/// </summary>
	public void Stop() {
		_animation.Stop();
		gameObject.SetActive(false);
	}
}
