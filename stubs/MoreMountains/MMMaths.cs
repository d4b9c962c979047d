// Stand-in for MoreMountains.Tools' MMMaths: the maths helpers the scripts call. Remap maps a value
// linearly from one range onto another, unclamped (the card bars cap the result themselves).
namespace MoreMountains.Tools
{
    public static class MMMaths
    {
        /// <summary>Maps x from [A, B] onto [C, D]: A gives C, B gives D, beyond B goes past D.</summary>
        public static float Remap(float x, float A, float B, float C, float D)
        {
            return C + (x - A) / (B - A) * (D - C);
        }
    }
}
