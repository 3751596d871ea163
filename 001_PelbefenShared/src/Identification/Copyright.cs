/*
 * Builds short and long notices from Company.Name each time a property is read.
 */
namespace Pelbefen.Shared.Identification
{
    public static class Copyright
    {
        public static string Short => $"© {Company.Name}";
        public static string Long => $"Copyright © 2018 {Company.Name} SA. All rights reserved.";
    }
}
