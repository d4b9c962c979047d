using UnityEngine;

/// <summary>
/// The sale offer canvas of the menu, opened once on the first menu visit.
/// </summary>
public class SaleUltimateController : MonoBehaviour
{
    public GameObject CanvasSale;

    public void SetActiveCanvasSale(bool isActive)
    {
        CanvasSale.SetActive(isActive);
    }
}
