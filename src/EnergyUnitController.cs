/*
 * Holds only a private Animator reference and declares no other members.
 */
using DG.Tweening;
using UnityEngine;

public class EnergyUnitController : MonoBehaviour {
	private Animator _animator;
}
