/*
 * Provides product identity strings; Version and Description are read from AssemblyAttributes on
 * each access.
 */
using System;
using System.Linq;
using System.Reflection;

namespace Pelbefen.Shared.Identification
{
    /// <summary>
    /// Inside this namespace, this class takes precedence over System.Reflection.Assembly, so a
    /// bare Assembly refers here.
    /// </summary>
    public static class Assembly
    {
        public const string Name = "Pelbefen";
        public const string ProductName = "PELBEFEN";

        public static string DisplayName => $"Pelbefen {Version}";

        public static string Version => AssemblyAttributes.InformationalVersion;
        public static string Description => AssemblyAttributes.Description;

        public static readonly string[] DomainNames = new[]
        {
            "productsite.example",
            "productsite-uk.example",
            "productsite-cz.example",
            "productsite-de.example",
            "productsite-pl.example"
        };
        /// <summary>
        /// Returns the first of the five listed domains.
        /// </summary>
        public static string DefaultDomainName => DomainNames.First();
    }
}
