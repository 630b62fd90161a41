/*
 * Character tests, exposed as extension methods on char.
 */
namespace Prilavel.RubyMath {
    public static class ExtensionMethods {
        public static bool IsWhitespace(this char that) {
            // Only these four characters count, fewer than Char.IsWhiteSpace accepts (it also
            // takes vertical tab, for instance).
            return that == ' ' || that == '\t' || that == '\n' || that == '\r';
        }

        public static bool IsDigit(this char that) {
            return System.Char.IsDigit(that);
        }

        public static bool IsLetterOrDigit(this char that) {
            return System.Char.IsLetterOrDigit(that);
        }
    }
}
