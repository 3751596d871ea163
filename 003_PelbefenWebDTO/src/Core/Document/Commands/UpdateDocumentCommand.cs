/*
 * Update command for a document that adds an optional form id and a nullable list of attribute
 * values to what UpdateCommand carries.
 */
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.Document.Commands
{
    public class UpdateDocumentCommand : UpdateCommand
    {
        public Guid? FormId { get; set; }
        public List<AttributeValueForManipulationDto>? AttributeValueList { get; set; }
    }
}
