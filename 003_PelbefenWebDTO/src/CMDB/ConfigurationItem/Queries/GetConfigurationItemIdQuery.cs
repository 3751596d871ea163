/*
 * MediatR request answered with an ICommandResult, carrying only an optional person id; it does
 * not derive from BaseListQuery or BaseQuery.
 */
using MediatR;
using Pelbefen.Web.DTO.CMDB.ConfigurationItem;
using Pelbefen.Web.DTO.CMDB.Asset;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using Pelbefen.Web.DTO.Common.Queries;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemIdQuery : IRequest<ICommandResult>
    {
        public Guid? PersonId { get; set; }

    }
}
