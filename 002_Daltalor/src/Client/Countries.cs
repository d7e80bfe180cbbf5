/*
 * Holds a prefix and short-name pair, set once by the constructor and exposed only through
 * read-only properties.
 */
namespace Daltalor.Client
{
    public class Countries
    {
        private string prefix;
        public string Prefix
        {
            get { return prefix; }
        }
        private string shortName;
        public string ShortName
        {
            get { return shortName; }
        }
        public Countries(string pPrefix, string pShortName)
        {
            shortName = pShortName;
            prefix = pPrefix;
        }

        /// <summary>
        /// Joins prefix and short name with one space; a null field adds nothing rather than
        /// throwing.
        /// </summary>
        public override string ToString()
        {
            return prefix + " " + shortName;
        }

    }
}
