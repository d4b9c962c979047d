/*
 * Adds nothing to SkillBaseController, so it behaves exactly as the base class does.
 */
using UnityEngine;
public class BarrelAlmightySkillInTarget : SkillBaseController
{
	
}
