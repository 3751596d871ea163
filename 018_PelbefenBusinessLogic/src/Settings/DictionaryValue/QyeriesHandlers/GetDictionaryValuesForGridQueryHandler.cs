/*
 * Returns a dictionary's values as flat DTOs for a grid, sorted by OrderIndex then Value. In
 * selection mode it loads the text-filtered values with their eligible groups. It then asks
 * DictionaryValueSelectionVisibility which ids the caller may see given the current selection, and
 * keeps only those. Otherwise the request's own query shapes the load. Each surviving value is
 * reduced to Id, Value, OrderIndex, ExternalKey and ParentId.
 */
using MediatR;
using AutoMapper;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.Web.DTO.Settings.DictionaryValue.Queries;
using Pelbefen.Web.DTO.Settings.Dictionary;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.BusinessLogic.Common.Handlers;

namespace Pelbefen.BusinessLogic.Settings.DictionaryValue.QyeriesHandlers;

public class GetDictionaryValuesForGridQueryHandler : IRequestHandler<GetDictionaryValuesForGridQuery, ICommandResult>
{
    private Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory;
    private readonly ICallingUserService callingUserService;

    public GetDictionaryValuesForGridQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContextFactory contextFactory,
        IMapper mapper,
        ICallingUserService callingUserService)
	{
        this.contextFactory = contextFactory;
        this.callingUserService = callingUserService;
    }

    /// <summary>
    /// This method's responsibility is to execute query
    /// </summary>
    public async Task<ICommandResult> Handle(GetDictionaryValuesForGridQuery request, CancellationToken cancellationToken)
    {
        if (request.TenantId == default)
        {
            // A default TenantId is replaced by the calling user's DralaDexId before the tenant
            // context is created.
            request.TenantId = callingUserService.DralaDexId.Value;
        }

        using (var context = this.contextFactory.CreateContextForHorizon(request.TenantId, Pelbefen.Shared.LanguageCode.EN_US))
        {
            List<Domain.Entities.Dictionaries.DictionaryValue> values = new();

            if (request.ForSelection)
            {
                var userGroupsIds = await context.UserConcreteGroupRepository
                        .GetAllIdsByUserIdentityAsync(this.callingUserService.IdentityId.GetValueOrDefault());
                values = await context.DictionaryValueRepository.GetByDictionaryDefinitionIdForGrid(request.AddWith("EligibleUserConditionalGroups"), request.DictionaryDefinitionId, request.Text);

                var selection = new DictionaryValueSelection(
                    request.SelectedValueId,
                    request.SelectedValue,
                    request.SelectedValueIds,
                    request.SelectedValues);

                // Tree dictionaries need the whole value set for visibility. The text filter can
                // drop a match's parents, and the ancestor walk would then treat the chain as
                // unbroken.
                bool isTree = await context.DictionaryDefinitionRepository.IsTree(
                    request.DictionaryDefinitionId);

                // The unfiltered load uses an empty DataQuery and only the definition id; for flat
                // dictionaries the filtered list is checked directly.
                var valuesForVisibility = isTree
                    ? await context.DictionaryValueRepository.GetByDictionaryDefinitionIdForGrid(new Utilities.DataQueries.DataQuery(), request.DictionaryDefinitionId)
                    : values;

                var visibleValueIds = DictionaryValueSelectionVisibility.GetVisibleValueIds(
                        valuesForVisibility,
                        isTree,
                        userGroupsIds,
                        selection);

                // The visible ids come from the wider set, but only values in the filtered list
                // are returned. Ancestors added back for a selected value therefore appear only if
                // they also matched the text.
                values = values.Where(x => visibleValueIds.Contains(x.Id)).ToList();
            }
            else
            {
                values = await context.DictionaryValueRepository.GetByDictionaryDefinitionIdForGrid(request, request.DictionaryDefinitionId);
            }

            if (values.Any())
            {
                values = values.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();
            }

            // ParentId is carried so tree dictionaries keep their parent links in the flat result.
            return new CommandResult(new DataAccessResult<DictionaryValueDto>(values.Select(x => new DictionaryValueDto()
            {
                Id = x.Id,
                Value = x.Value,
                OrderIndex = x.OrderIndex,
                ExternalKey = x.ExternalKey,
                ParentId = x.ParentId
            }).ToList())); 
        }
    }
}
