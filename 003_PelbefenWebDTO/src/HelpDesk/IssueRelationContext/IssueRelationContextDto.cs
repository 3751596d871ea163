/*
 * Relation context as returned to clients.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.HelpDesk.IssueRelationContext
{
    public class IssueRelationContextDto : BaseDto
    {
        public Guid Id { get; set; }
        public byte RelationType { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Nullable here, while both system-code lookup queries take a non-nullable Guid.
        /// </summary>
        public Guid? SystemCode { get; set; }
    }
}
