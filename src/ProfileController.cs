/*
 * Drives a dialog profile panel whose portrait and dialog background are chosen by SetUp. test and
 * MoveHand both start a MovementEffects effect on the hand transform, built from TimeMove and a Z
 * rotation of -10 degrees, with Loop set to true. MoveHand is a MEC coroutine that then waits the
 * given seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using MEC;
using MovementEffects;
using MovementEffects.Extensions;

public class ProfileController : MonoBehaviour
{
	public Image profileCharacter;

	public List<Sprite> ProfileCharacterSprites;

	public Image backgroundDialog;

	public Image hand;

	public TextMeshProUGUI textDialog;

	public List<Sprite> DialogSprites;

	[Header("Setting Hand")]
	public float TimeMove;

	public float Inertia;

	public float Elasticity;

	/// <summary>
	/// Index 1 uses the first entry of both sprite lists and index 2 the second. Any other index
	/// leaves the sprites unchanged, so each list needs at least two entries when index 2 is used.
	/// </summary>
	public void SetUp(int index)
	{
		switch (index)
		{
		case 1:
			this.profileCharacter.sprite = this.ProfileCharacterSprites[0];
			this.backgroundDialog.sprite = this.DialogSprites[0];
			break;
		case 2:
			this.profileCharacter.sprite = this.ProfileCharacterSprites[1];
			this.backgroundDialog.sprite = this.DialogSprites[1];
			break;
		}
	}

	[ContextMenu("t")]
	public void test()
	{
		MovementEffects.Effect<ProfileController.HandContainer, Vector3> effect = new Effect<ProfileController.HandContainer, Vector3>
		{
			Duration = 1f,
			RetrieveEnd = ((ProfileController.HandContainer me) => me.targetPosition)
		};
		Movement.Run(this.hand.transform.MoTLocalSpaceRotateTo(this.TimeMove, Quaternion.Euler(new Vector3(0f, 0f, -10f))), default(Quaternion)).Loop = true;
	}

	public IEnumerator<float> MoveHand(float _timeWait)
	{
		Movement.Run(this.hand.transform.MoTLocalSpaceRotateTo(this.TimeMove, Quaternion.Euler(new Vector3(0f, 0f, -10f))), default(Quaternion)).Loop = true;
		// Yielding Timing.WaitForSeconds makes a MEC runner resume this coroutine after _timeWait
		// seconds.
		yield return Timing.WaitForSeconds(_timeWait);
		yield break;
	}

	/// <summary>
	/// Holds a target position and a moving flag, and is the container type of the effect built in
	/// test.
	/// </summary>
	private class HandContainer
	{
		public Vector3 targetPosition;

		public bool isMoving;
	}
}
