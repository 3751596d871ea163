namespace Pelbefen.Shared
{
    /// <summary>
    /// These ids key default grid layouts.
    /// </summary>
    public static class GridDefaultCode
    {
        /// <summary>
        /// Mutable static fields that any code may reassign at runtime.
        /// </summary>
        public static Guid AccessPermissionsDefaultClient = Guid.Parse("855c403b-0269-43d2-954b-e1bbedf39d57");
        public static Guid AssetDefaultClient = Guid.Parse("1C0F120D-7942-4E17-9352-5E77F07CDF29");
    }
}
