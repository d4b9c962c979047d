/*
 * Adds nothing to AttackControllerCharacter and inherits its attack behaviour unchanged.
 */
using UnityEngine;

public class AttackControllerCharacterExtendSandMan : AttackControllerCharacter
{
    
}
