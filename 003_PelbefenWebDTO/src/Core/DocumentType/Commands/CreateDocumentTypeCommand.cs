/*
 * Create command wrapping a document type creation DTO, which Required rejects when null.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentType.Commands
{
    public class CreateDocumentTypeCommand : CreateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public DocumentTypeForCreationDto? DocumentType { get; set; }
    }
}
