/*
 * Loads one dictionary definition and its values for a tenant, in one of two modes. In selection
 * mode it reads the caller's user group ids and loads the definition with each value's eligible
 * groups. It then keeps only the values that DictionaryValueSelectionVisibility reports as visible
 * for the caller and the requested selection. Otherwise the query itself drives the load. Either
 * way, the surviving values are sorted by OrderIndex and then Value.
 */
using MediatR;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Settings.DictionaryValue;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.Dictionaries;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.QueryHandlers;

public class GetDictionaryDefinitionQueryHandler : IRequestHandler<GetDictionaryDefinitionQuery, ICommandResult>
{
    private Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory;
    private readonly ICallingUserService callingUserService;

    public GetDictionaryDefinitionQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory,
        IMapper mapper,
        ICallingUserService callingUserService)
	{
        this.contextFactory = contextFactory;
        this.callingUserService = callingUserService;
    }

    /// <summary>
    /// This method's responsibility is to execute query
    /// </summary>
    public async Task<ICommandResult> Handle(GetDictionaryDefinitionQuery request, CancellationToken cancellationToken)
    {
        // A request without a tenant falls back to the calling user's DralaDexId, so the context
        // below always targets a concrete tenant.
        if (request.TenantId == default)
        {
            request.TenantId = callingUserService.DralaDexId.Value;
        }

        // The context is created per request for the resolved tenant with the EN_US language, and
        // it is disposed when the using block ends.
        using (var context = this.contextFactory.CreateContextForHorizon(request.TenantId, Pelbefen.Shared.LanguageCode.EN_US))
        {
            DataAccessResult<global::Pelbefen.Domain.Entities.Dictionaries.DictionaryDefinition> data = new DataAccessResult<Domain.Entities.Dictionaries.DictionaryDefinition>();
            if (request.ForSelection)
            {
                var userGroupsIds = await context.UserConcreteGroupRepository
                        .GetAllIdsByUserIdentityAsync(this.callingUserService.IdentityId.GetValueOrDefault());
                // The include path pulls each value's eligible user groups, which the visibility
                // check needs in order to hide values restricted to groups the caller is not in.
                data = await context.DictionaryDefinitionRepository.GetAsync(request.Id, request.AddWith("Values.EligibleUserConditionalGroups"));
                // An unknown id yields an empty result, which is returned as-is before the Data[0]
                // access below.
                if (data.Data?.Any() != true)
                {
                    return new CommandResult(data);
                }

                // Only the first definition is used, and its value list is materialised once for
                // both the visibility check and the filter.
                var values = data.Data[0].Values.ToList();
                var selection = new DictionaryValueSelection(
                    request.SelectedValueId,
                    request.SelectedValue,
                    request.SelectedValueIds,
                    request.SelectedValues);
                var visibleValueIds = DictionaryValueSelectionVisibility.GetVisibleValueIds(
                        values,
                        data.Data[0].IsTree,
                        userGroupsIds,
                        selection);
                data.Data[0].Values = values.Where(x => visibleValueIds.Contains(x.Id)).ToList();
            }
            else
            {
                data = await context.DictionaryDefinitionRepository.GetAsync(request.Id, request);
            }
            if (data.Data?.Any() == true)
            {
                data.Data[0].Values = data.Data[0].Values.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();
            }
            return new CommandResult(data);
        }
    }
}
