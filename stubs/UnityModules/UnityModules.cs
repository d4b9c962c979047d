// Stand-in for Unity modules the scripts import but take no type from: UnityEngine.Rendering
// (KageBushinNoJutsuSkillInTarget, WinterIcecreamSkillInRange/InTarget), UnityEngine.Playables
// (GuiMenuController) and UnityEngine.Audio (RewardChest). Real Unity modules hold these
// namespaces; here they are declared empty.
namespace UnityEngine.Rendering
{
}

namespace UnityEngine.Playables
{
}

namespace UnityEngine.Audio
{
}
