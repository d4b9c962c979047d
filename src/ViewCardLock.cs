/*
 * Opens the card detail view much as ViewButton does, filling ViewCardController from level data
 * at EnemyLevel - 1. The differences are that the enemy preview waits 0.6 s, only menu index 3
 * hides anything behind the view, and the upgrade button is always hidden.
 */
using DG.Tweening;
using MEC;
using UnityEngine;
using UnityEngine.UI;

public class ViewCardLock : MonoBehaviour
{
    public void TaskOnClick(EnemyCardInfomation _enemyInfomation)
    {
        // LastSelectedCard has to be set; it is closed and cleared first.
        GuiMenuController.Instance.LastSelectedCard.ActionClick();
        GuiMenuController.Instance.LastSelectedCard = null;
        Timing.CallDelayed(0.6f, () =>
        {
            GuiMenuController.Instance.EnemyPreview.PreviewEnemy(_enemyInfomation.EnemyId);
        });
        GuiMenuController.Instance.InfomationUserController.AddNormalBackButton();
        GuiMenuController.Instance.ViewCardController.SetUpView(_enemyInfomation.EnemyId, _enemyInfomation.EnemyLevel,
            (int) Gamemanager.Instance.DatalevelEnemy[_enemyInfomation.EnemyId][_enemyInfomation.EnemyLevel - 1].damage,
            (int) Gamemanager.Instance.DatalevelEnemy[_enemyInfomation.EnemyId][_enemyInfomation.EnemyLevel - 1].health,
            _enemyInfomation.CharacterType,
            Gamemanager.Instance.Enemydata[_enemyInfomation.EnemyId].MoveSpeed,
            Gamemanager.Instance.Enemydata[_enemyInfomation.EnemyId].TimeBetweenAttack,
            _enemyInfomation.CurrentCard, _enemyInfomation.TargetCard,
            Gamemanager.Instance.NameEnemydata[_enemyInfomation.EnemyId].nameEnemy, false, true, true);
        // Unlike ViewButton, index 1 keeps interaction and the button area. Index 3 hides only the
        // preparation screen, leaving its battle button as it is.
        switch (GuiMenuController.Instance.CurrentIndex)
        {
            case 1:
                break;
            case 3:
                GuiMenuController.Instance.PreparationPlaySceneController.gameObject.SetActive(false);
                break;
        }

        if (GuiMenuController.Instance.ViewUserController.GetComponent<Button>())
            GuiMenuController.Instance.ViewUserController.GetComponent<Button>().interactable = false;
        GuiMenuController.Instance.ViewCardController.gameObject.SetActive(true);
        GuiMenuController.Instance.ViewCardController.GetComponent<ConfigutionViewType>()
            .SetUpView(_enemyInfomation.Type);
        // Bottom is left as it is; only the upgrade button is hidden.
        GuiMenuController.Instance.ViewCardController.Upgrade_Button.SetActive(false);
        GuiMenuController.Instance.Card.gameObject.SetActive(false);
    }
}
