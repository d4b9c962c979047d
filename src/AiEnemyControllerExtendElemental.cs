/*
 * Adds nothing to AiEnemyController; its behaviour is entirely inherited.
 */
using UnityEngine;

public class AiEnemyControllerExtendElemental : AiEnemyController
{
}
