/*
 * MediatR request answered with an ICommandResult, given one required item id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemTypeIconIdQuery : IRequest<ICommandResult>
    {
        public Guid ConfigurationItemId { get; set; }
    }
}
