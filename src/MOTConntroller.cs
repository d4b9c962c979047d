/*
 * Declares an empty MonoBehaviour with no fields, methods or behaviour.
 */
using UnityEngine;
using DG.Tweening;
using MovementEffects;
using MovementEffects.Extensions;

public class MOTConntroller : MonoBehaviour
{
}
