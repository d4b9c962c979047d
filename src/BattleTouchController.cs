using UnityEngine;

/// <summary>
/// The battle's touch handling, on each card button and on the field. A card dragged onto
/// GuiLevelController's ChooseArea plays its unit there when the card is ready (its icon is off:
/// affordable and reloaded), and TaskOnClick spends the energy. A spell card puts the row in spell
/// mode when touched and, dropped in SpellArea, is cast there; the row leaves spell mode on release.
/// CardToMove follows the finger meanwhile. A drag on the field pans the camera.
/// </summary>
public class BattleTouchController : MonoBehaviour
{
    private EnemyButtonClickController _card;
    private Vector3 _lastPosition;

    private void OnMouseDown()
    {
        _card = GetComponent<EnemyButtonClickController>();
        _lastPosition = Input.mousePosition;
        if (_card != null && _card.IsSpell)
        {
            _card.Spell();
        }
    }

    private void OnMouseDrag()
    {
        if (_card != null)
        {
            GuiLevelController.Instance.CardToMove.gameObject.SetActive(true);
            GuiLevelController.Instance.CardToMove.position = Input.mousePosition;
        }
        else
        {
            // The field follows the finger, so the camera goes the other way, as far as the finger
            // went. Move eases only a small part of the way it is handed (under 1% a frame), so it
            // is handed the rest until the camera gets there or stops at MinX/MaxX.
            CameraController controller = Camera.main.GetComponent<CameraController>();
            float to = controller.transform.position.x + Camera.main.ScreenToWorldPoint(_lastPosition).x - Camera.main.ScreenToWorldPoint(Input.mousePosition).x;
            float from;
            do
            {
                from = controller.transform.position.x;
                controller.Move(to - from);
            }
            while (Mathf.Abs(controller.transform.position.x - from) > 0.00001f);
        }
        _lastPosition = Input.mousePosition;
    }

    private void OnMouseUp()
    {
        if (_card == null)
        {
            return;
        }
        GuiLevelController.Instance.CardToMove.gameObject.SetActive(false);
        RectTransform area = _card.IsSpell ? GuiLevelController.Instance.SpellArea : GuiLevelController.Instance.ChooseArea;
        if (!_card.EnemyIcon.gameObject.activeSelf && RectTransformUtility.RectangleContainsScreenPoint(area, Input.mousePosition))
        {
            Gamemanager.Instance.CreateCardPlayer(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, _card.IdEnemy);
            _card.TaskOnClick();
        }
        if (_card.IsSpell)
        {
            _card.Spell();
        }
    }
}
