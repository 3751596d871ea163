/*
 * Flat contact row for grids. Unlike ContactDto, it does not extend BaseDto.
 */
namespace Pelbefen.Web.DTO.Core.Contact;

public class ContactGridInlineDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
    public string Email { get; set; }
    public string PhoneNumber { get; set; }
    public string Address { get; set; }
}
