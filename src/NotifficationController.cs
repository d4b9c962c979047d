using UnityEngine;

/// <summary>
/// The red dot on the menu's card button: it counts the owned cards that are new (not seen yet)
/// or hold enough copies for their next level, and shows only when there is one.
/// </summary>
public class NotifficationController : MonoBehaviour
{
    public void RefreshNotificationCardUpgrade()
    {
        int amount = 0;
        foreach (var card in Singleton<Gamemanager>.Instance.UserData.EnemyUserData.Values)
        {
            var levels = Singleton<Gamemanager>.Instance.DatalevelEnemy[card.EnemyId];
            if (PlayerPrefs.GetInt(StaticDatagame.EnemyCardStatus + card.EnemyId) == 1
                || card.EnemyLevel < levels.Count && card.EnemyCard >= levels[card.EnemyLevel].cardUpgrade)
            {
                amount++;
            }
        }
        var notification = Singleton<GuiMenuController>.Instance.CardUpgrade_Button.AmountNotification;
        notification.text = amount + string.Empty;
        notification.gameObject.SetActive(amount > 0);
    }
}
