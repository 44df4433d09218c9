using System.Text;

namespace Jalleria.Common
{
    public static class Helper
    {
        private static readonly Dictionary<char, string> CyrillicToLatin = new Dictionary<char, string>
        {
            { 'а', "a" }, { 'б', "b" }, { 'в', "v" }, { 'г', "g" }, { 'д', "d" }, { 'ѓ', "gj" },
            { 'е', "e" }, { 'ж', "zh" }, { 'з', "z" }, { 'ѕ', "dz" }, { 'и', "i" }, { 'ј', "j" },
            { 'к', "k" }, { 'л', "l" }, { 'љ', "lj" }, { 'м', "m" }, { 'н', "n" }, { 'њ', "nj" },
            { 'о', "o" }, { 'п', "p" }, { 'р', "r" }, { 'с', "s" }, { 'т', "t" }, { 'ќ', "kj" },
            { 'у', "u" }, { 'ф', "f" }, { 'х', "h" }, { 'ц', "c" }, { 'ч', "ch" }, { 'џ', "dzh" },
            { 'ш', "sh" },
        };

        /// <summary>
        /// Writes Macedonian Cyrillic in Latin letters, e.g. "Љубица" gives "Ljubica"; other
        /// characters stay as they are and null stays null.
        /// </summary>
        public static string ConvertToLatin(string cyrillic)
        {
            if (cyrillic == null)
            {
                return null;
            }
            var latin = new StringBuilder(cyrillic.Length);
            for (int i = 0; i < cyrillic.Length; i++)
            {
                char letter = cyrillic[i];
                if (CyrillicToLatin.TryGetValue(char.ToLowerInvariant(letter), out string replacement))
                {
                    // A capital followed by a capital is part of an all-caps word, so "ЖИВКО"
                    // gives "ZHIVKO" while "Живко" gives "Zhivko".
                    bool nextIsUpper = i + 1 < cyrillic.Length && char.IsUpper(cyrillic[i + 1]);
                    latin.Append(!char.IsUpper(letter) ? replacement
                        : nextIsUpper ? replacement.ToUpperInvariant()
                        : char.ToUpperInvariant(replacement[0]) + replacement.Substring(1));
                }
                else
                {
                    latin.Append(letter);
                }
            }
            return latin.ToString();
        }
    }
}
