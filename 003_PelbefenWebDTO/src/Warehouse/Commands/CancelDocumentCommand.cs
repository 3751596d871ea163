/*
 * MediatR request that carries the id of the warehouse document to cancel.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class CancelDocumentCommand : IRequest<ICommandResult>
    {
        public Guid DocumentId { get; set; }

    }
}
