/*
 * A MediatR request that looks up an attribute by its SystemCode guid. It is answered with an
 * ICommandResult rather than a typed DTO.
 */
using MediatR;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
    public class GetAttributeBySystemCodeQuery: DataQuery, IRequest<ICommandResult>
    {
        public Guid SystemCode { get; set; }
    }
}
