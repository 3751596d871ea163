/*
 * Lists synchronization configurations for a required domain controller id, with an optional
 * nullable organization id.
 */
namespace Pelbefen.Web.DTO.Settings.ActiveDirectorySynchronizationConfiguration.Queries
{
    using System;

    using Pelbefen.Web.DTO.Common.Queries;

    public class GetActiveDirectorySynchronizationConfigurationsListQuery : BaseListQuery
    {
        public Guid DomainControllerId { get; set; }
        public Guid? OrganizationId { get; set; }
    }
}
