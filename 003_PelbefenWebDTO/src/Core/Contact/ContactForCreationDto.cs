/*
 * Creation payload that inherits every field and validation rule from ContactForManipulationDto.
 */
namespace Pelbefen.Web.DTO.Core.Contact;

public class ContactForCreationDto : ContactForManipulationDto
{
}
