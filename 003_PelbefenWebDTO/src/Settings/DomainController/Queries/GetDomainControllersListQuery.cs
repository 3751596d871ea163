/*
 * List query for domain controllers that also carries a DomainControllerId.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.DomainController.Queries
{
    public class GetDomainControllersListQuery : BaseListQuery
    {
        public Guid DomainControllerId { get; set; }
    }
}
