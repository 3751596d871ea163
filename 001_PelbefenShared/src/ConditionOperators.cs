/*
 * Operator tokens used in condition expressions, held as string constants. Word operators are
 * upper case with single spaces, such as "NOT IN". Comparisons are symbols, such as "!=".
 * EqualsOperator is the way to match an incoming token against these constants.
 */
namespace Pelbefen.Shared
{
    public static class ConditionOperators
    {
        public const string In = "IN";
        public const string NotIn = "NOT IN";
        public const string Contains = "CONTAINS";
        public const string NotContains = "NOT CONTAINS";
        public const string Regex = "REGEX";
        public const string Empty = "EMPTY";
        public const string NotEmpty = "NOT EMPTY";
        public const string AnyOf = "ANY OF";
        public const string AllOf = "ALL OF";
        public const string AllFromTheList = "ALL FROM THE LIST";
        public const string AnyChildren = "ANY CHILDREN";
        public const string AllChildren = "ALL CHILDREN";
        public const string AnyParents = "ANY PARENTS";
        public const string AllParents = "ALL PARENTS";

        public const string Equal = "=";
        public const string NotEqual = "!=";
        public const string GreaterThan = ">";
        public const string GreaterThanOrEqual = ">=";
        public const string LessThan = "<";
        public const string LessThanOrEqual = "<=";
        public const string Eq = "EQ";
        public const string NotEq = "NOT EQ";

        public const string Mask = "MASK";
        public const string Exists = "EXISTS";
        public const string True = "TRUE";
        public const string False = "FALSE";

        /// <summary>
        /// The ordinal, case-insensitive compare lets "not in" match NotIn. Two nulls count as
        /// equal, and a null against any constant does not match.
        /// </summary>
        public static bool EqualsOperator(this string value, string other)     
         => string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }
}
