namespace Pelbefen.BusinessLogic.Core.Services
{
    /// <summary>
    /// LDAP search scopes passed to the directory discovery context: DeepSearch reads the node and
    /// all containers below it (subtree), IgnoreSubtree reads only the objects directly in the
    /// node named by the filter (one level).
    /// </summary>
    public static class Discovery
    {
        public const int IgnoreSubtree = 1;
        public const int DeepSearch = 2;
    }
}
