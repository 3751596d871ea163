/*
 * MediatR request for a warehouse document's type, keyed by DocumentId and answered with an
 * ICommandResult.
 */
using System;
using MediatR;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Queries
{
    public class GetWarehouseDocumentTypeQuery : IRequest<ICommandResult>
    {
        public Guid DocumentId { get; set; }
    }
}
