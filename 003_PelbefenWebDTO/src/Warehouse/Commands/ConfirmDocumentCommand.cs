/*
 * MediatR request that carries the id of the warehouse document to confirm.
 */
using System;
using MediatR;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Warehouse.Commands
{
    public class ConfirmDocumentCommand : IRequest<ICommandResult>
    {
        public Guid DocumentId { get; set; }

    }
}
