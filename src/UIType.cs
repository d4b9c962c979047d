/// <summary>
/// The ways back to the menu, as GuiLevelController.BackMenu takes them: Menu is the return after
/// a won battle, which reopens the map where the player was.
/// </summary>
public static class UIType
{
    public const int Menu = 1;
}
