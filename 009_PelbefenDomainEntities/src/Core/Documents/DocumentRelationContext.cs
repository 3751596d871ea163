/*
 * Names a kind of document relation, with an optional relation type, a user-defined flag and an
 * optional system code.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentRelationContext : BaseModel
    {
        public DocumentRelationType? RelationType { get; set; }
        public string Name { get; set; }
        public bool UserDefined { get; set; }
        public Guid? SystemCode { get; set; }
    }
}
