/*
 * Serves the list query for dictionary definitions. The inherited list handler is pointed at the
 * definition repository, and Handle is overridden to fetch every definition matching the query and
 * return each one's values in display order.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Dictionary.Queries;

namespace Pelbefen.BusinessLogic.Settings.DictionaryDefinition.QueryHandlers;

public class GetDictionaryDefinitionListQueryHandler : GetListQueryHandler<GetDictionaryDefinitionsListQuery, Domain.Entities.Dictionaries.DictionaryDefinition>, IRequestHandler<GetDictionaryDefinitionsListQuery, ICommandResult>
{
    public GetDictionaryDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    /// <summary>
    /// Supplies the repository the inherited list handler reads from; Handle below queries the same
    /// repository directly.
    /// </summary>
    protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Dictionaries.DictionaryDefinition> GetReadDAORepository()
    {
        return _context.DictionaryDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(GetDictionaryDefinitionsListQuery request, CancellationToken cancellationToken)
    {
        var data = await _context.DictionaryDefinitionRepository.GetAllAsync(request);

        if (data.Data?.Any() == true)
        {
            foreach (var item in data.Data)
            {
                // Sorts by OrderIndex, then by Value, so equal indexes fall back to the text, e.g.
                // (2,"b"),(1,"z"),(2,"a") become (1,"z"),(2,"a"),(2,"b").
                item.Values = item.Values.OrderBy(x => x.OrderIndex).ThenBy(x => x.Value).ToList();
            }
        }

        return new CommandResult(data);
    }
}
