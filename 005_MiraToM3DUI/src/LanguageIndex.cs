/*
 * Gives each language a fixed integer, from Japanese 0 to Korean 6, so every member keeps its
 * number even if the list is reordered.
 */
namespace MiraTo.M3DUI
{
    //-------------------------------------------------------------------------
    // Language

    /// <summary>
    /// 言語のインデックスを示す列挙型です。
    /// </summary>
    /// <remarks>
    /// この列挙型は、日本語、英語、フランス語、ドイツ語、中国語（簡体字）、中国語（繁体字）、韓国語の 7 つの言語を表します。
    /// </remarks>
    public enum LanguageIndex
    {
        Japanese = 0,
        English = 1,
        French = 2,
        German = 3,
        ZhHans = 4,
        ZhHant = 5,
        Korean = 6
    }
}
