/*
 * MediatR request answered with an ICommandResult and keyed by one Id.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemTypeIdQuery : IRequest<ICommandResult>
    {
        public Guid Id { get; set; } // CI id

    }

}
