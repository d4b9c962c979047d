// Stand-in for Sirenix Odin Inspector (namespace Sirenix.OdinInspector), an editor-only inspector
// library. The scripts import it (AutoCreat, TowerAnimationController, the spells) but use none of its
// attributes, so the namespace is declared empty.
namespace Sirenix.OdinInspector
{
}
