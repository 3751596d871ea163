/*
 * Types a directory object as IDomainWorkstation without adding any members.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectory.DirectoryObject
{
    using Pelbefen.Shared.Domain.Discovery;

    public class DomainWorkstationDto : DomainObjectDto, IDomainWorkstation
    {
    }
}
