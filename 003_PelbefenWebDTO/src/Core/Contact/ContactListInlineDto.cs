/*
 * Minimal contact entry holding only an id and a name.
 */
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Core.Contact;

public class ContactListInlineDto : BaseDto
{
    public Guid Id { get; set; }
    public string Name { get; set; }
}
