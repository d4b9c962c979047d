/*
 * Leaves activation and single-target lookup to SkillBaseController, overriding both only to
 * forward the same arguments unchanged.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using DigitalRuby.ThunderAndLightning;
public class ThunderLightningSkillInTarget : SkillBaseController
{
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
        base.Active(kindOfEnemy);
    }

    protected override Transform GetTarget(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        return base.GetTarget(target, kindOfEnemy);
    }
}
