/*
 * Holds the string keys that name each grid and the issue kanban view. The fields are static
 * readonly, not const, so they cannot be used in switch case labels or attribute arguments. The
 * key text is the value that counts, not the field name.
 */
namespace Pelbefen.Shared
{
    public static class HorizonGridKey
    {
        public static readonly string GridIssues                            = "GridIssues";
        public static readonly string GridAssets                            = "GridAssets";
        public static readonly string GridTreeAssets                        = "GridTreeAssets";
        public static readonly string GridConfigurationItems                = "GridConfigurationItems";
        /// <summary>
        /// The key text is shortened to GridCIRelation, so it differs from the field name.
        /// </summary>
        public static readonly string GridConfigurationItemRelations        = "GridCIRelation";
        public static readonly string GridDocuments                         = "GridDocuments";
        public static readonly string GridPersons                           = "GridPersons";
        public static readonly string GridOrganizations                     = "GridOrganizations";
        /// <summary>
        /// The key text is just Selection, without the Grid prefix.
        /// </summary>
        public static readonly string GridSelection                         = "Selection";
        public static readonly string GridOrganizationPersons               = "GridOrganizationPersons";
        public static readonly string GridIssueWorkLogs                     = "GridIssueWorkLogs";
        /// <summary>
        /// The key text is AgentGrid, with Grid at the end.
        /// </summary>
        public static readonly string GridAgent                             = "AgentGrid";
        public static readonly string GridCRUContract                       = "GridCRUContract";
        public static readonly string GridAssetIssues                       = "GridAssetIssues";
        public static readonly string GridCIIssues                          = "GridCIIssues";
        public static readonly string KanbanIssues                          = "KanbanIssues";
    }
}
