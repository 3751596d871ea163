/*
 * Names a kind of issue relation and stores its relation type as a byte. CreateSystem builds a
 * context that is not user-defined: it gets a fresh Id, the given scope and system code, and the
 * IssueRelationType cast to byte.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;

namespace Pelbefen.Domain.Entities.HelpDesk
{
    public class IssueRelationContext : BaseModel
    {
        public Byte? RelationType { get; set; }
        public String? Name { get; set; }
        public Boolean UserDefined { get; set; }
        public Guid? SystemCode { get; set; }

        public static IssueRelationContext CreateSystem(String name, Guid systemCode, IssueRelationType type, Guid dralaDexId)
        {
            return new IssueRelationContext
            {
                Id = Guid.NewGuid(),
                DralaDexId = dralaDexId,
                Name = name,
                UserDefined = false,
                SystemCode = systemCode,
                RelationType = (byte)type
            };
        }
    }
}
