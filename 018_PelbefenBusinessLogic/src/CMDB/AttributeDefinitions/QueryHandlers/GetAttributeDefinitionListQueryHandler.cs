/*
 * Returns a list of attribute definitions, either those for one form or all of them, mapped to
 * DTOs with each label translated into the user's language. Label entries are requested with every
 * load so the translation can be read without another query.
 */
using AutoMapper;
using MediatR;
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

public class GetAttributeDefinitionListQueryHandler : GetListQueryHandler<GetAttributeDefinitionListQuery, AttributeDefinition>, IRequestHandler<GetAttributeDefinitionListQuery, ICommandResult>
{
    public GetAttributeDefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<AttributeDefinition> GetReadDAORepository() => _context.AttributeDefinitionDAORepository;

    public override async Task<ICommandResult> Handle(GetAttributeDefinitionListQuery request, CancellationToken cancellationToken)
    {
        // Asks for the label and its entries to be loaded alongside each attribute.
        request.AddWith("Label.Entries");
        DataAccessResult<AttributeDefinition> result = new DataAccessResult<AttributeDefinition>();
        // With a FormId the list is restricted to that form; without one the query goes to
        // GetAllAsync.
        if (request.FormId != null)
        {
            result = await _context.AttributeDefinitionDAORepository.GetAllForFormAsync(request.FormId.Value, request);
        }
        else
        {
            result = await _context.AttributeDefinitionDAORepository.GetAllAsync(request);
        }

        // Convert maps each loaded entity to a DTO.
        return new CommandResult(result.Convert(x =>
        {
            var mapped = mapper.Map<AttributeDefinitionDto>(x);
            // An attribute without a label leaves LabelTranslated null.
            mapped.LabelTranslated = x.Label?.GetText(_context.UserLanguage);
            return mapped;
        }));
    }
}
