/*
 * Update command wrapping a document type update DTO. Validation fails when that DTO is null.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.Core.DocumentType.Commands
{
    public class UpdateDocumentTypeCommand : UpdateCommand
    {
        [Required(ErrorMessage = "You should fill out a {0}.")]
        public DocumentTypeForUpdateDto? DocumentType { get; set; }
    }
}
