/*
 * Charges player and enemy energy in every unpaused fixed step using scaled time. Each time the
 * player's timer passes TimeChargeOneEnergy, it lights the next slot, increments CurrentEnergy,
 * animates the number and plays a sound, while the bar rect moves steadily in between. The enemy's
 * timer only increments its count. At full player energy the timer holds and, if AllowFloating, a
 * delayed coroutine plays the floating image. DecreaseEnergy spends energy, turns slots off, moves
 * the bar back and animates the number down.
 */
using System.Collections.Generic;
using MEC;
using TMPro;
using UnityEngine;

public class EnergybarController : MonoBehaviour {
	public RectTransform EnergyBackground;
	public TextMeshProUGUI NumberEnergy;

	public GameObject[] EnergyArray;

	private float _count;
	[Header("Sound")] [SerializeField] public AudioClip _audio;
	public float _volume = 0.6f;

	private Vector3 _increase;
	private float _maxValue;
	private float _minvalue;

	public FloatingImage Floating;
	public float TimeDelayFloating = 1;
	private float _countOfEnemy;
	private RectTransform _rect;
	private CoroutineHandle CoHandle;
	private bool IsFloating;
	public bool AllowFloating;

	private void Start() {
		NumberEnergy.text = Gamemanager.Instance.EnergyPlayer.CurrentEnergy + string.Empty;
		_rect = GetComponent<RectTransform>();
		_maxValue = EnergyBackground.localPosition.x;
		_minvalue = (EnergyBackground.localPosition.x - EnergyBackground.rect.width);
		// Bar offset per scaled second: width / MaxEnergy / TimeChargeOneEnergy, one slot per
		// energy. For example, a width of 500, a MaxEnergy of 10 and 1 s per energy give 50 units
		// per second.
		_increase = new Vector3(EnergyBackground.rect.width / Gamemanager.Instance.EnergyPlayer.MaxEnergy / Gamemanager.Instance.EnergyPlayer.TimeChargeOneEnergy, 0, 0);
	}

	private void FixedUpdate() {
		/*Handle Update Time of energies*/
		if (StaticDatagame.IsPause) return;

		#region Player Energy

		if (_count < Gamemanager.Instance.EnergyPlayer.TimeChargeOneEnergy) {
			//Check if energy of player is fullenergy or not
			if (Gamemanager.Instance.EnergyPlayer.CurrentEnergy == Gamemanager.Instance.EnergyPlayer.MaxEnergy) {
				// IsFloating keeps the delayed coroutine from starting again on every step while
				// energy is full; only DecreaseEnergy clears it.
				if (!IsFloating && AllowFloating) {
					IsFloating = true;
					CoHandle = Timing.RunCoroutine(WaitForStartFloating().CancelWith(gameObject), "FT");
				}
			}
			else {
				_count += StaticDatagame.ScaleTime * Time.deltaTime;
				_rect.localPosition += (_increase * StaticDatagame.ScaleTime * Time.deltaTime);
			}
		}
		else {
			if (Gamemanager.Instance.EnergyPlayer.CurrentEnergy == Gamemanager.Instance.EnergyPlayer.MaxEnergy) {
				if (!IsFloating && AllowFloating) {
					IsFloating = true;
					CoHandle = Timing.RunCoroutine(WaitForStartFloating().CancelWith(gameObject), "FT");
				}
			}
			else {
				// The slot index is the count before the increment, so going from 3 to 4 energy
				// lights slot 3. EnergyArray needs at least MaxEnergy entries.
				EnergyArray[Gamemanager.Instance.EnergyPlayer.CurrentEnergy].SetActive(true);
				Gamemanager.Instance.EnergyPlayer.CurrentEnergy++;
				UpdateNumberDisplay(Gamemanager.Instance.EnergyPlayer.CurrentEnergy,
					Gamemanager.Instance.EnergyPlayer.CurrentEnergy - 1);
				Gamemanager.Instance.PlayAudio(_audio, _volume, transform.position, false);
			}

			// Subtracting rather than zeroing carries overshoot into the next unit: with 1 s per
			// energy, a _count of 1.02 becomes 0.02.
			_count -= Gamemanager.Instance.EnergyPlayer.TimeChargeOneEnergy;
		}

		#endregion /*Player Energy*/

		//Energy Of Player


		#region Enemy Energy

		if (_countOfEnemy < Gamemanager.Instance.EnergyEnemy.TimeChargeOneEnergy) {
			// Enemy energy follows the same timer rules but only changes its CurrentEnergy. While
			// it is full, its timer stops advancing.
			if (Gamemanager.Instance.EnergyEnemy.CurrentEnergy == Gamemanager.Instance.EnergyEnemy.MaxEnergy) {
			}
			else {
				_countOfEnemy += StaticDatagame.ScaleTime * Time.deltaTime;
			}
		}
		else {
			if (Gamemanager.Instance.EnergyEnemy.CurrentEnergy == Gamemanager.Instance.EnergyEnemy.MaxEnergy) {
			}
			else {
				Gamemanager.Instance.EnergyEnemy.CurrentEnergy++;
			}

			_countOfEnemy -= Gamemanager.Instance.EnergyEnemy.TimeChargeOneEnergy;
		}

		//Energy Of Enemy

		#endregion /*Enemy Energy*/
	}

	/// <summary>
	/// Moves the bar back by point / MaxEnergy of its width, mirroring the charge rate: 2 energy of
	/// 10 on a 500-wide bar moves it 100. The energy subtraction truncates point to an int.
	/// </summary>
	private Vector3 DistanceDecrease(float point) {
		Vector3 distance = new Vector3(point / Gamemanager.Instance.EnergyPlayer.MaxEnergy *
		                               EnergyBackground.rect.width, 0, 0);
		_rect.localPosition -= distance;
		Gamemanager.Instance.EnergyPlayer.CurrentEnergy -= (int)point;
		return distance;
	}

	private void Disable(int point) {
		// Reads CurrentEnergy before it is lowered, so an energy of 7 and a point of 3 turn off
		// slots 4 to 6.
		int firstSlot = Gamemanager.Instance.EnergyPlayer.CurrentEnergy - point;

		for (int i = firstSlot; i < Gamemanager.Instance.EnergyPlayer.CurrentEnergy; i++) {
			EnergyArray[i].SetActive(false);
		}
	}

	public void DecreaseEnergy(float point) {
		if (AllowFloating) {
			// Clearing IsFloating lets FixedUpdate start the delayed floating again the next time
			// energy is full.
			Floating.Stop();
			Timing.KillCoroutines(CoHandle);
			IsFloating = false;
		}
		else {
			if (TutorialController.Instance.StateTutorial == TutorialController.TutorialState.SixMode &&
			    !Gamemanager.Instance.InitialData.IsSkipTutorial) {
				EnemySixModeButtonClickController[] buttons =
					GuiLevelController.Instance.tutorial.SixModeController._enemySixModeButtonClickControllerArray;

				// Arrows in ListArrowGuide pair with the buttons by index: an arrow shows where
				// that button's EnemyIcon is hidden.
				for (int i = 0; i < buttons.Length; i++) {
					if (buttons[i].EnemyIcon.gameObject.activeSelf) {
						GuiLevelController.Instance.tutorial.ListArrowGuide[i].SetActive(false);
					}
					else {
						GuiLevelController.Instance.tutorial.ListArrowGuide[i].SetActive(true);
					}
				}
			}
		}


		// Disable must come before DistanceDecrease, because DistanceDecrease lowers the
		// CurrentEnergy that Disable reads for its slot range.
		Disable((int)point);
		DistanceDecrease(point);
		UpdateNumberDisplay(Gamemanager.Instance.EnergyPlayer.CurrentEnergy,
			Gamemanager.Instance.EnergyPlayer.CurrentEnergy + (int)point);
	}

	public void UpdateNumberDisplay(int des, int init) {
		NumberEnergy.GetComponent<SlidingNumber>().SetNum(des, init);
	}

	public IEnumerator<float> WaitForStartFloating() {
		yield return Timing.WaitForSeconds(TimeDelayFloating);

		// AllowFloating is checked again after the wait, since it may change during the delay.
		if (AllowFloating) Floating.Play();
	}
}
