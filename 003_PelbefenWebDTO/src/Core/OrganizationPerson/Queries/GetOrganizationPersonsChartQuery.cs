/*
 * Chart list query that adds one optional Id to BaseListQuery; when left null, it carries no id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.Organization;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Commands;
using Pelbefen.Web.DTO.Core.Person;

namespace Pelbefen.Web.DTO.Core.OrganizationPerson.Queries
{
    public class GetOrganizationPersonsChartQuery : BaseListQuery
    {
        public Guid? Id { get; set; }
    }
}
