/*
 * Passes both the activation and the target-list lookup straight to SkillBaseController, adding no
 * behaviour of its own.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class TeleportSkillInRange : SkillBaseController
{
    public override void Active(CharacterData.KindOfEnemy kindOfEnemy)
    {
       base.Active(kindOfEnemy);
    }

    protected override List<Transform> GetListTarGet(List<string> target, CharacterData.KindOfEnemy kindOfEnemy)
    {
        return base.GetListTarGet(target,kindOfEnemy);
    }
}
