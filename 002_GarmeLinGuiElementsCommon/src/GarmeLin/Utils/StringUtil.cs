using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace GarmeLin.Utils
{
    /// <summary>
    /// Resource texts of GarmeLin and string helpers.
    /// </summary>
    public static class StringUtil
    {
        /// <summary>
        /// A name starting with this character is a resource key.
        /// </summary>
        public const string RESOURCE_KEY_PREFIX = "@";
        public const string STR_DOT = ".";
        public const char CH_DOT = '.';

        /// <summary>
        /// Read through a ResourceSet over the embedded stream, which needs none of the assembly's
        /// attributes (a ResourceManager reads them).
        /// </summary>
        private static readonly ResourceSet Texts =
            new ResourceSet(typeof(StringUtil).Assembly.GetManifestResourceStream("GarmeLin.Strings.resources"));

        /// <summary>
        /// The text of the key, formatted with the arguments when any are given; a key that is not
        /// in the resources gives the key itself.
        /// </summary>
        public static string GetResourceText(string key, params object[] args)
        {
            string text = Texts.GetString(key) ?? key;
            return args.Length > 0 ? string.Format(text, args) : text;
        }

        public static bool EqualsWithIgnoreCase(this string value, string other)
        {
            return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The prefix, suffix and contains checks give false for a null value.
        /// </summary>
        public static bool StartsWithIgnoreCase(this string value, string prefix)
        {
            return value != null && value.StartsWith(prefix, StringComparison.OrdinalIgnoreCase);
        }

        public static bool EndsWithIgnoreCase(this string value, string suffix)
        {
            return value != null && value.EndsWith(suffix, StringComparison.OrdinalIgnoreCase);
        }

        public static bool ContainsIgnoreCase(this string value, string part)
        {
            return value != null && value.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        public static bool EndsWithIgnoreCaseAny(this string value, IEnumerable<string> suffixes)
        {
            return suffixes.Any(value.EndsWithIgnoreCase);
        }
    }
}
