// Stand-in for I2 Localization's bundled SimpleJSON (namespace I2.Loc.SimpleJSON). The scripts only
// import it (BattleDeckController) and use none of its types, so the namespace is declared empty.
namespace I2.Loc.SimpleJSON
{
}
