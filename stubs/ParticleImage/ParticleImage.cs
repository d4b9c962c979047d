// Stand-in for AssetKits' Particle Image (namespace AssetKits.ParticleImage), a UI particle renderer.
// The scripts only import it (HolySunflowerSpell) and use none of its types, so the namespace is
// declared empty.
namespace AssetKits.ParticleImage
{
}
