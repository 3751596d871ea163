/*
 * MediatR request holding an Id, answered with ICommandResult instead of deriving from BaseQuery.
 */
using Pelbefen.Web.DTO.Common.Commands;
using System;

namespace Pelbefen.Web.DTO.Core.DocumentType.Queries
{
    public class GetDocumentTypeSystemCodeQuery : MediatR.IRequest<ICommandResult>
    {
        public Guid Id { get; set; }
    }
}
