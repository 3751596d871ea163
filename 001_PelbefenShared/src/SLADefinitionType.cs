namespace Pelbefen.Shared
{
    /// <summary>
    /// Values of SLADefinition.SLAType (stored as int).
    /// </summary>
    public static class SLADefinitionType
    {
        public const int Normal = 0;
    }
}
