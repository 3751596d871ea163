/*
 * Exposes the 255-character maximum for rule definition names as a read-only property.
 */
namespace Pelbefen.Shared
{
    public class PelbefenDataConstraints
    {
        public static int RuleDefinitionNameMaxLength { get { return 255; } }
    }
}
