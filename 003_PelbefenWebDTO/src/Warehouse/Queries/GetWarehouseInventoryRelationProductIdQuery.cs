/*
 * MediatR request for the product id behind an inventory relation, keyed by Id and answered with
 * an ICommandResult.
 */
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseInventoryRelationProductIdQuery : IRequest<ICommandResult>
    {
        public Guid Id { get; set; }
    }
}
