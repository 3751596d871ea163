/*
 * Loads one attribute definition by id and returns it as a DTO whose label is translated into the
 * user's language. Label entries are loaded in the same query so the translation needs no further
 * lookup.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.QueryHandlers;

public class GetAttributeDefinitionQueryHandler : GetQueryHandler<GetAttributeDefinitionQuery, AttributeDefinition>
{
    public GetAttributeDefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<AttributeDefinition> GetReadDAORepository() => _context.AttributeDefinitionDAORepository;

    public override async Task<ICommandResult> Handle(GetAttributeDefinitionQuery request, CancellationToken cancellationToken)
    {
        // Needed so Label and its Entries are available to GetText below.
        request.AddWith("Label.Entries");
        // The request is passed along with the id so its load settings, including the added label
        // path, apply.
        var result = await GetReadDAORepository().GetAsync(request.Id, request);
        return new CommandResult(result.Convert(x =>
        {
            var mapped = mapper.Map<AttributeDefinitionDto>(x);
            // A null Label gives a null LabelTranslated.
            mapped.LabelTranslated = x.Label?.GetText(_context.UserLanguage);
            return mapped;
        }));
    }
}
