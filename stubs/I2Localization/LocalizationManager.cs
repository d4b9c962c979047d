// Stand-in for I2 Localization's LocalizationManager (namespace I2.Loc): the term lookup Localize
// uses. No language source is loaded, so a term has no translation and stands for itself.
namespace I2.Loc
{
    public static class LocalizationManager
    {
        public static string GetTranslation(string Term)
        {
            return Term;
        }
    }
}
