using TMPro;
using UnityEngine;

/// <summary>
/// What a chest on sale holds, shown in the shop's confirm popup: the cards of each rarity, the
/// coins and the gems. Each amount sits in a row (its parent); a rarity that cannot drop (rate 0)
/// and an empty coin or gem amount hide their row.
/// </summary>
public class InfoConfimBuyController : MonoBehaviour
{
    public TextMeshProUGUI AmountCommon;
    public TextMeshProUGUI AmountRare;
    public TextMeshProUGUI AmountEpic;
    public TextMeshProUGUI AmountLegend;
    public TextMeshProUGUI AmountCoin;
    public TextMeshProUGUI AmountGem;

    public void Setup(int common, int rare, int epic, int legend, int coin, int gem, int commonRate, int rareRate, int epicRate, int legendRate)
    {
        SetRow(AmountCommon, common, commonRate > 0);
        SetRow(AmountRare, rare, rareRate > 0);
        SetRow(AmountEpic, epic, epicRate > 0);
        SetRow(AmountLegend, legend, legendRate > 0);
        SetRow(AmountCoin, coin, coin > 0);
        SetRow(AmountGem, gem, gem > 0);
    }

    private void SetRow(TextMeshProUGUI amount, int value, bool isShown)
    {
        amount.text = value + string.Empty;
        amount.transform.parent.gameObject.SetActive(isShown);
    }
}
