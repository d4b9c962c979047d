/*
 * Plays a unit's death and destroys the object once the death clip, shortened by 0.1 s, has run.
 * Death sets the state to Dead, plays the sound once, and clears the OVERRANGE status and
 * "OverRanger" child from each target of an OverRangerSkillController. It also removes the unit
 * from Gamemanager's position list and battle id list for its side. LateUpdate then counts the
 * time while the game is not paused.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DeathControllerCharacter : CharaterAbility {
	private bool _isRun;
	private float _time;
	private float _countdownTime;

	/// <summary>
	/// Keeps repeated Death calls from playing the sound again.
	/// </summary>
	private bool isCallDeathPlaySfx;

	protected override void Start ()
	{
		base.Start ();
	}
	private void LateUpdate ()
	{
		if (StaticDatagame.IsPause) {
			return;
		}
		if (_isRun) {
			// If no clip matches DeadName, _countdownTime stays 0 and the object is destroyed on
			// the next unpaused LateUpdate.
			if (_time < _countdownTime) {
				_time += Time.deltaTime;
			} else {
				Destroy (gameObject);
			}
		}
	}

	public void Death()
	{
		_isRun = true;

		if (!isCallDeathPlaySfx)
		{
			PlayAbilityStartSfx();
			isCallDeathPlaySfx = true;
		}

		int n = _animation.AnimationName.Length;

		Character.Data.State.ChangeState (EnemyStates.CharacterConditions.Dead);
		this._animation.PlayDeath (false);

		for (int i = 0; i < n; i++) {
			if (_animation.DeadName.Equals (_animation.AnimationName [i])) {
				// Destroys 0.1 s before the clip ends: a 1.0 s clip is cut at 0.9 s.
				_countdownTime = _animation.AnimationDuration [i] - 0.1f;
				break;
			}
		}
		if (Character.Data.CharacterLand == StaticDatagame.FlyName) {
			// Flying units hide their third child object.
			transform.GetChild (2).gameObject.SetActive (false);
		}
		if (GetComponent<OverRangerSkillController> ()) {
			foreach (var item in GetComponent<OverRangerSkillController> ().targets) {
				Singleton<Gamemanager>.Instance.RemoveStatus (EnemyStates.CharacterStatus.OVERRANGE, item.GetComponent<Character> ());
				Transform overRangerEffect = item.Find ("OverRanger");
				if (overRangerEffect != null) {
					Destroy (overRangerEffect.gameObject);
				}
			}
		}
		if (Character.Data.KindofEnemy == CharacterData.KindOfEnemy.Player) {
			// The unit is removed from the list for its own CharacterLand, not the current ground.
			Singleton<Gamemanager>.Instance.PlayerDataPosition [Character.Data.CharacterLand].Remove (this.gameObject.transform);
			Singleton<Gamemanager>.Instance.IdBattlePlayer.Remove (GetComponent<Character> ().Data.IdEnemy);
		} else {
			Singleton<Gamemanager>.Instance.EnemyDataPosition [Character.Data.CharacterLand].Remove (this.gameObject.transform);
			Singleton<Gamemanager>.Instance.IdBattleEnemy.Remove (GetComponent<Character> ().Data.IdEnemy);
		}
	}
}
