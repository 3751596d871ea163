/*
 * Update command carrying a form definition id, an optional name and an optional list of document
 * type ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands
{
    public class UpdateDocumentFormDefinitionCommand : UpdateCommand
    {
        public List<Guid>? DocumentTypeIds { get; set; }
        public Guid FormDefinitionId { get; set; }
        public string? FormDefinitionName { get; set; }
    }
}
