/*
 * A MediatR request that resolves an attribute from its AttributeName and returns an
 * ICommandResult. It derives from no base query type.
 */
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;

namespace Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries
{
    public class GetAttributeIdByNameQuery: IRequest<ICommandResult>
    {
        public string AttributeName { get; set; }
    }
}
