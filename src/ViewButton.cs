/*
 * Opens the card detail view for a clicked card. It closes the last selected card and fills
 * ViewCardController using level data at EnemyLevel - 1. It then hides the screen behind by menu
 * index, disables the profile button and hides the card list, and starts the enemy preview half a
 * second later. The upgrade button shows only when the card's CardButtonController is not marked
 * IsEnemy.
 */
using DG.Tweening;
using MEC;
using SIS;
using UnityEngine;
using UnityEngine.UI;

public class ViewButton : MonoBehaviour
{
    public void TaskOnClick(EnemyCardInfomation _enemyInfomation)
    {
        // LastSelectedCard has to be non-null here; it is cleared after its ActionClick runs.
        GuiMenuController.Instance.LastSelectedCard.ActionClick();
        GuiMenuController.Instance.LastSelectedCard = null;
        // The preview starts 0.5 s later through MEC Timing, after the view below is already set
        // up.
        Timing.CallDelayed(0.5f, () =>
        {
            GuiMenuController.Instance.EnemyPreview.PreviewEnemy(_enemyInfomation.EnemyId);
        });
        GuiMenuController.Instance.ViewCardController.SetUpView(_enemyInfomation.EnemyId, _enemyInfomation.EnemyLevel,
            (int) Gamemanager.Instance.DatalevelEnemy[_enemyInfomation.EnemyId][_enemyInfomation.EnemyLevel - 1].damage,
            (int) Gamemanager.Instance.DatalevelEnemy[_enemyInfomation.EnemyId][_enemyInfomation.EnemyLevel - 1].health,
            _enemyInfomation.CharacterType,
            Gamemanager.Instance.Enemydata[_enemyInfomation.EnemyId].MoveSpeed,
            Gamemanager.Instance.Enemydata[_enemyInfomation.EnemyId].TimeBetweenAttack,
            _enemyInfomation.CurrentCard, _enemyInfomation.TargetCard,
            Gamemanager.Instance.NameEnemydata[_enemyInfomation.EnemyId].nameEnemy, false, true, true);
        GuiMenuController.Instance.InfomationUserController.AddNormalBackButton();
        // Index 1 disables interaction and hides the button area, and index 3 hides the battle
        // button and preparation screen. Other indexes change nothing here, and
        // XButton.TaskOnClick restores these per index.
        switch (GuiMenuController.Instance.CurrentIndex)
        {
            case 1:
                GuiMenuController.Instance.InteracableAll(false);
                GuiMenuController.Instance.ButtonControllerArea.gameObject.SetActive(false);
                break;
            case 3:
                GuiMenuController.Instance.PreparationPlaySceneController.BattleButton.gameObject.SetActive(false);
                GuiMenuController.Instance.PreparationPlaySceneController.gameObject.SetActive(false);
                GuiMenuController.Instance.PayBackInfomationTopBar(0f);
                break;
        }

        if (GuiMenuController.Instance.ViewUserController.GetComponent<Button>())
            GuiMenuController.Instance.ViewUserController.GetComponent<Button>().interactable = false;
        GuiMenuController.Instance.ViewCardController.gameObject.SetActive(true);

        GuiMenuController.Instance.ViewCardController.GetComponent<ConfigutionViewType>().SetUpView(_enemyInfomation.Type);
        if (!_enemyInfomation.GetComponent<CardButtonController>().IsEnemy)
        {
            GuiMenuController.Instance.ViewCardController.Bottom.SetActive(true);
            GuiMenuController.Instance.ViewCardController.Upgrade_Button.SetActive(true);
        }
        else
        {
            GuiMenuController.Instance.ViewCardController.Bottom.SetActive(true);
            GuiMenuController.Instance.ViewCardController.Upgrade_Button.SetActive(false);
        }

        GuiMenuController.Instance.Card.gameObject.SetActive(false);
    }
}
