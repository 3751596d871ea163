/*
 * Create command for a form definition, given by name, linked to an optional list of document type
 * ids.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands
{
    public class CreateDocumentFormDefinitionCommand : CreateCommand
    {
        public List<Guid>? DocumentTypeIds { get; set; }
        public string? FormDefinitionName { get; set; }
    }
}
