/*
 * Update command carrying a name, an optional system status code and a color for a document
 * status.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentStatus
{
    public class UpdateDocumentStatusCommand : UpdateCommand
    {
        public string? Name { get; set; }
        public Guid? SystemStatusCode { get; set; }
        public string? Color { get; set; }
    }
}
