/*
 * Screens a view name before use by rejecting any text that contains SQL keywords, statement
 * separators or comment markers. The check is a case-insensitive substring test, so a name that
 * merely contains one of these words is refused too.
 */
using Pelbefen.Domain.Entities.DataSources;
using System;
using System.Linq;

namespace Pelbefen.BusinessLogic.Tools.DatabaseConnectionTools
{
    public static class ConnectionToDatabaseHelper
    {
        public static bool IsValidNameofView(string nameOfView)
        {
            // Each test upper-cases the input, so matching ignores case. For example,
            // "my_from_view" becomes "MY_FROM_VIEW" and is refused because it contains "FROM". A
            // null argument throws at ToUpper instead of returning false.
            if (
            nameOfView.ToUpper().Contains("SELECT") ||
            nameOfView.ToUpper().Contains("DELETE") ||
            nameOfView.ToUpper().Contains("INSERT") ||
            nameOfView.ToUpper().Contains("UPDATE") ||
            nameOfView.ToUpper().Contains("DROP") ||
            nameOfView.ToUpper().Contains("ALTER") ||
            nameOfView.ToUpper().Contains("CREATE") ||
            nameOfView.ToUpper().Contains("TRUNCATE") ||
            nameOfView.ToUpper().Contains("EXEC") ||
            nameOfView.ToUpper().Contains("UNION") ||
            nameOfView.ToUpper().Contains("FROM") ||
            nameOfView.ToUpper().Contains("WHERE") ||
            nameOfView.ToUpper().Contains("--") ||
            nameOfView.ToUpper().Contains(";") ||
            nameOfView.ToUpper().Contains("/*") ||
            nameOfView.ToUpper().Contains("*/")
            )
            {
                return false;
            }
            // Reached only when none of the listed tokens appear, so an empty string passes.
            return true;

        }

        
    }
}
