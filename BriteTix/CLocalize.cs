using System.Globalization;

namespace BriteTix
{
    /// <summary>
    /// The program's UI culture, that of the operating system's UI language
    /// </summary>
    public class CLocalize
    {
        private static CLocalize instance = new CLocalize();

        private CLocalize()
        {
        }

        public static CLocalize getInstance()
        {
            return instance;
        }

        public CultureInfo getCulture()
        {
            return CultureInfo.InstalledUICulture;
        }
    }
}
