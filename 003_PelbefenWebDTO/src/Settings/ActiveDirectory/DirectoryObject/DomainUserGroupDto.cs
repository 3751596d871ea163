/*
 * Extends the generic directory object with a group's common name, description and Members, a
 * string array that stays null unless set.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Shared.Domain.Discovery;

    public class DomainUserGroupDto : DomainObjectDto, IDomainUserGroup
    {
        public string? CommonName { get; set; }
        public string[]? Members { get; set; }
        public string? Description { get; set; }
    }
}
