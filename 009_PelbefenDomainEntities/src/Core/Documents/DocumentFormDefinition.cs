/*
 * Links a document type to a form definition by their two ids, with no navigation properties.
 */
using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Core.Documents
{
    public class DocumentFormDefinition : BaseModel
    {
        public Guid DocumentTypeId { get; set; }
        public Guid FormDefinitionId { get; set; }
    }
}
