/*
 * MediatR request returning ICommandResult, with the same single-Id shape as the type id query.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.CMDB.ConfigurationItem.Queries
{
    public class GetConfigurationItemTypeSystemCodeQuery : IRequest<ICommandResult>
    {
        public Guid Id { get; set; } // CI id

    }

}
