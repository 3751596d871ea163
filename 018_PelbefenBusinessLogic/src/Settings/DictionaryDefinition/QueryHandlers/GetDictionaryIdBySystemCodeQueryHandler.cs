/*
 * Resolves a dictionary definition's id from its system code and wraps it in a command result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.QueryHandlers;

public class GetDictionaryIdBySystemCodeQueryHandler : IRequestHandler<GetDictionaryIdBySystemCodeQuery, ICommandResult>
{
    private readonly DAOContext context;

	public GetDictionaryIdBySystemCodeQueryHandler(DAOContext context)
	{
        this.context = context;
    }

    public async Task<ICommandResult> Handle(GetDictionaryIdBySystemCodeQuery request, CancellationToken cancellationToken)
    {
        Guid? id = await context.DictionaryDefinitionRepository.GetDictionaryIdBySystemCode(request.SystemCode);
        // The status is always OK; when the repository returns null, Data holds a single null
        // entry instead of signalling NotFound.
        return new CommandResult()
        {
            Data = new List<Guid?>() { id },
            CommandStatus = Utilities.ResultStatus.OK
        };
    }
}
