/*
 * Query for one domain controller; the constructor hands default(Guid) to BaseQuery, so no
 * argument is needed.
 */
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.Settings.DomainController.Queries
{
    public class GetDomainControllerQuery : BaseQuery
    {
        public GetDomainControllerQuery() : base(default(Guid))
        {
        }
    }
}
