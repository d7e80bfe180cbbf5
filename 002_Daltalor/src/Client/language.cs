/*
 * Looks up localized strings by key from the assembly's embedded language resources, using one
 * specific culture fixed when the object is built.
 */
using System.Globalization;
using System.Resources;

namespace Daltalor.Client
{
    public class Language
    {

        ResourceManager languagesResourceManager;
        CultureInfo languagesCultureInfo;
        string languageName = "";

        public Language(string pLanguage)
        {
            languageName = pLanguage;
            this.languagesResourceManager = new ResourceManager("Daltalor.Languages.language", typeof(Language).Assembly);
            this.languagesCultureInfo = CultureInfo.CreateSpecificCulture(pLanguage);
        }

        public string Name()
        {
            return languageName;

        }

        internal string GetString(string pKey)
        {
            try
            {
                return languagesResourceManager.GetString(pKey, languagesCultureInfo);
            }
            catch
            {
                // An exception during lookup yields the key itself; a key merely absent from the
                // resources returns null, not the key.
                return pKey;
            }
        }


        internal CultureInfo GetCultureInfo()
        {
            return this.languagesCultureInfo;
        }

    }
}
