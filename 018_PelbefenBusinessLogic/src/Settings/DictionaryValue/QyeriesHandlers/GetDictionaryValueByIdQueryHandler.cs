/*
 * Returns a single dictionary value by id from the tenant's context, or a NotFound result when no
 * value has that id.
 */
using MediatR;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.BusinessLogic.Settings.DictionaryValue.QyeriesHandlers;

public class GetDictionaryValueByIdQueryHandler : IRequestHandler<GetDictionaryValueByIdQuery, ICommandResult>
{
    private Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory;
    private readonly ICallingUserService callingUserService;

    public GetDictionaryValueByIdQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory,
        IMapper mapper,
        ICallingUserService callingUserService)
	{
        this.contextFactory = contextFactory;
        this.callingUserService = callingUserService;
    }

    /// <summary>
    /// This method's responsibility is to execute query
    /// </summary>
    public async Task<ICommandResult> Handle(GetDictionaryValueByIdQuery request, CancellationToken cancellationToken)
    {
        // Without an explicit tenant, the calling user's DralaDexId is used, so callers may omit
        // it.
        if (request.TenantId == default)
        {
            request.TenantId = callingUserService.DralaDexId.Value;
        }

        // The context is scoped to this request and disposed on leaving the block, after the
        // awaited read has completed.
        using (var context = this.contextFactory.CreateContextForHorizon(request.TenantId, Pelbefen.Shared.LanguageCode.EN_US))
        {
            var dictValue = await context.DictionaryValueRepository.GetAsync(request.Id);
            if (dictValue != null)
            {
                return new CommandResult(dictValue);
            }

            // A null lookup becomes a NotFound status rather than an OK result with empty data.
            return new CommandResult(Utilities.ResultStatus.NotFound);
        }
    }
}
