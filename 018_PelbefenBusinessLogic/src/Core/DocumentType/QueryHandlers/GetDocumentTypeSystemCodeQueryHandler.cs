/*
 * Answers a document-type system-code query directly over MediatR, without the generic handler
 * base. It reads the code for the requested id and wraps it in a list.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Core.Documents;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.DocumentType.Queries;

namespace Pelbefen.BusinessLogic.Core.DocumentType.QueryHandlers;

/// <summary>
/// Handler for the <see cref="GetDocumentTypeSystemCodeQuery"/>
/// </summary>
public class GetDocumentTypeSystemCodeQueryHandler : IRequestHandler<GetDocumentTypeSystemCodeQuery, ICommandResult>
{
    /// <summary>
    /// The shared data context, the handler's only dependency.
    /// </summary>
    private readonly DAOContext context;
    public GetDocumentTypeSystemCodeQueryHandler(DAOContext context)
    {
        this.context = context;
    }


    public async Task<ICommandResult> Handle(GetDocumentTypeSystemCodeQuery request, CancellationToken cancellationToken)
    {
        // The code is a nullable Guid. The result always holds a one-element list with status OK,
        // even when the code is null.
        var code = await context.DocumentTypeRepository.GetDocumentTypeSystemCode(request.Id);

        return new CommandResult
        {
            Data = new List<Guid?>() { code },
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
