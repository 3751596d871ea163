namespace Pelbefen.Shared
{
    /// <summary>
    /// Marks a class or property that sanitization skips; Reason is optional and for information
    /// only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property)]
    public class SanitizeIgnoreAttribute : Attribute
    {
        /// <summary>
        /// Optional reason why sanitization is skipped
        /// </summary>
        public string? Reason { get; set; }
    }
}
