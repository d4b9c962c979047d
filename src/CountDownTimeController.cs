/*
 * Shows a reload countdown as a bar that shrinks in Y from full to empty over CountDownTime scaled
 * seconds, then switches to a running state. While running, once energy covers CurrentMana, it
 * hides the parent's enemy icon and restarts a DOTween animation. SetUp and ResetSixMode refill
 * the bar, Reset returns to counting, and pause freezes both states.
 */
using DG.Tweening;
using UnityEngine;

public class CountDownTimeController : MonoBehaviour {
	public float CountDownTime;
	[HideInInspector] public float CurrentMana;


	public RectTransform _rect;
	public DOTweenAnimation Anim;
	public float _count;
	private bool _isRunning;

	[Header("ID Animation")] public string IdAnimation;

	private bool _isSpellMode = false;

	public bool IsSpellMode {
		get => _isSpellMode;
		set => _isSpellMode = value;
	}

	public float Count {
		get => _count;
		set => _count = value;
	}

	public bool IsRunning {
		get => _isRunning;
		set => _isRunning = value;
	}

	/// <summary>
	/// Starts directly in the running state with the bar collapsed, skipping the countdown.
	/// </summary>
	public void FirstInit() {
		_isRunning = true;
		_rect.localScale = new Vector3(1, 0, 1);
	}

	/// <summary>
	/// ResetSixMode needs _rect, so _rect is fetched first. The collapsed scale set afterwards only
	/// lasts until the next counting step recomputes Y from _count 0, which refills the bar.
	/// </summary>
	public void Init() {
		_rect = GetComponent<RectTransform>();
		ResetSixMode();
		_isRunning = false;
		_rect.localScale = new Vector3(1, 0, 1);
	}

	private void FixedUpdate() {
		if (StaticDatagame.IsPause) return;

		// While running, this check repeats every fixed step for as long as energy covers
		// CurrentMana; the ready animation restarts only when the icon is still showing.
		if (_isRunning) {
			if (Gamemanager.Instance.EnergyPlayer.CurrentEnergy >= CurrentMana) {
				if (!_isSpellMode) {
					if (GetComponentInParent<EnemyButtonClickController>().EnemyIcon.gameObject.activeSelf) {
						GetComponentInParent<EnemyButtonClickController>().EnemyIcon.gameObject.SetActive(false);
						Anim.DORestartById(IdAnimation);
					}
				}
				else {
					GetComponentInParent<EnemyButtonClickController>().EnemyIcon.gameObject.SetActive(true);
				}
			}
		}
		else {
			if (_count < CountDownTime) {
				_count += Time.deltaTime * StaticDatagame.ScaleTime;
				// Y reaches 0 at CountDownTime; for example, with CountDownTime 4 the bar is empty
				// once _count reaches 4.
				_rect.localScale = new Vector3(1, 1, 1) - new Vector3(0, _count / CountDownTime, 0);
				if (_rect.localScale.y <= 0) {
					_rect.localScale = new Vector3(1, 0, 1);
					if (Gamemanager.Instance.EnergyPlayer.CurrentEnergy >= CurrentMana &&
					    !GetComponentInParent<EnemyButtonController>().CheckSpellIsActive()) {
						GetComponentInParent<EnemyButtonClickController>().EnemyIcon.gameObject.SetActive(false);
						Anim.DORestartById(IdAnimation);
					}

					_isRunning = true;
					_count = 0;
				}
			}
			else {
				// Reached when _count is already at or past CountDownTime, for example after SetUp
				// shortens it. The state flips to running without hiding the icon or playing the
				// animation.
				_isRunning = true;
				_count = 0;
			}
		}
	}

	public void Reset() {
		_isRunning = false;
	}

	public void ResetSixMode() {
		_count = 0;
		_rect.localScale = new Vector3(1, 1, 1);
	}

	public void SetUp(float _reloadTime) {
		CountDownTime = _reloadTime;
		ResetSixMode();
	}
}
