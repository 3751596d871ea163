/*
 * Extends the generic directory object with user fields as plain settable properties. They sit
 * beside the base class's raw Properties dictionary and are not derived from it.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Shared.Domain.Discovery;

    public class DomainUserDto : DomainObjectDto, IDomainUser
    {
        public string? Username { get; set; }
        public string? Login { get; set; }
        public string? DisplayName { get; set; }
        public string? Company { get; set; }
        public string? Title { get; set; }
        public string? Department { get; set; }
        public string? Description { get; set; }
        public string? Mail { get; set; }
        /// <summary>
        /// LogonCount is a non-nullable int, so an unset count reads as 0.
        /// </summary>
        public int LogonCount { get; set; }
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? TelephoneNumber { get; set; }
        public byte[]? ThumbnailPhoto { get; set; }
        public bool IsAccountDisabled_ActiveDirectory { get; set; }
    }
}
