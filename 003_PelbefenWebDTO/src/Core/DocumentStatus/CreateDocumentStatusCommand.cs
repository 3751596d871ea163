/*
 * Create command for a document status that carries its own Id alongside a name, an optional
 * system status code and a color string, with no validation attributes.
 */
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentStatus;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    public class CreateDocumentStatusCommand : CreateCommand
    {
        public Guid Id { get; set; }
        public string? Name { get; set; }
        public Guid? SystemStatusCode { get; set; }
        public string? Color { get; set; }
    }
}
