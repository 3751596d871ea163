/*
 * Create command for a document with optional form, issue and document type ids and a nullable
 * list of attribute values, none of them validated here.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Document.Commands
{
    public class CreateDocumentCommand : CreateCommand
    {
        public Guid? FormId { get; set; }
        public Guid? AssignedToIssueId { get; set; }
        public Guid? DocumentTypeId { get; set; }
        public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
    }
}
