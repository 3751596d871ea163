/*
 * Document type creation DTO that adds no members to its base.
 */
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.Core.DocumentType
{
    public class DocumentTypeForCreationDto : DocumentTypeForManipulationDto
    {
    }
}
