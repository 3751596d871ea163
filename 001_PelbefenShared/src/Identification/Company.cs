/*
 * Holds company identity constants and a list of domain names whose first entry serves as the
 * default.
 */
using System.Linq;

namespace Pelbefen.Shared.Identification
{
    public static class Company
    {
        public const string FullName = "Contoso Systems Spółka Akcyjna";
        public const string DisplayName = "Contoso Systems SA";
        public const string Name = "Contoso Systems";
        public const string VATIN = "PL 0000000000";
        public const string KRS = "0000000000";
        public const string NIP = "0000000000";
        public const string REGON = "000000000";
        public const string FullAddress = "ul. Przykładowa 1, 00-000 Miasto, Polska";

        /// <summary>
        /// Unlike the constants above, this array is read at run time, and readonly guards only the
        /// reference, not its elements.
        /// </summary>
        public static readonly string[] DomainNames = new[]
{
            "contoso-systems-com.example",
            "contoso-systems.example"
        };
        public static string DefaultDomainName => DomainNames.First();
    }
}
