/*
 * Extends the generic directory object with a free-text Description for IDomainConfigurationItem.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Shared.Domain.Discovery;

    public class DomainConfigurationItemDto : DomainObjectDto, IDomainConfigurationItem
    {
        public string Description { get; set; }
    }
}
