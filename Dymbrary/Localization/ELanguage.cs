/*
 * Languages the interface can switch between; each name, lowercased, becomes a culture name.
 */
namespace Dymbrary.Localization
{
    public enum ELanguage
    {
        FR,
        ES,
        EN
    }
}
