/*
 * Creation input for a document that adds nothing to DocumentForManipulationDto.
 */
namespace Pelbefen.Web.DTO.Core.Document;

public class DocumentForCreationDto : DocumentForManipulationDto
{
}
