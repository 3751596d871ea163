/*
 * Delete command that adds a form definition id to what DeleteCommand carries.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentFormDefinition.Commands
{
    public class RemoveDocumentFormDefinitionCommand : DeleteCommand
    {
        public Guid FormDefinitionId { get; set; }
    }
}
