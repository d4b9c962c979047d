using MEC;
using TMPro;
using UnityEngine;

/// <summary>
/// Floats numbers and short texts up from the unit's HUD (Root), in the colour of their
/// StateDamage: hits, poison, healing. Each text rises FloatHeight over FloatTime, then is gone.
/// </summary>
public class DamageFloatingController : MonoBehaviour
{
    public enum StateDamage
    {
        NORMAL,
        POISON,
        HEALING
    }

    public GameObject Root;
    public TextMeshPro TextPrefab;
    public int FontSize = 36;
    public Color[] ColorStates = { Color.white, Color.green, Color.yellow }; // by StateDamage
    public float FloatHeight = 1f;
    public float FloatTime = 0.8f;

    /// <summary>
    /// Shows the damage truncated: 12.7 shows 12.
    /// </summary>
    public void CreateDamageText(float damage, CharacterData.KindOfEnemy kindOfEnemy, StateDamage state)
    {
        CreateText(string.Empty + (int)damage, FontSize, kindOfEnemy, state);
    }

    public void CreateText(string text, int fontSize, CharacterData.KindOfEnemy kindOfEnemy, StateDamage state)
    {
        TextMeshPro floating = Instantiate(TextPrefab, Root.transform);
        floating.text = text;
        floating.fontSize = fontSize;
        floating.color = ColorStates[(int)state];
        Timing.CallContinuously(floating.transform, FloatTime, (Transform t) => t.localPosition += Vector3.up * FloatHeight / FloatTime * Time.deltaTime);
        Destroy(floating.gameObject, FloatTime);
    }
}
