/*
 * Loads a single SLA definition by the query's Id and returns it as a DTO with the name and
 * description resolved for the current user's language. It follows the same steps as the list
 * handler. It adds the Name.Entries and Description.Entries include paths to the request, fetches
 * through the context's SLA definition repository, then maps the entity and fills the translated
 * fields using the DAOContext's UserLanguage.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition;
using Pelbefen.Web.DTO.HelpDesk.SLADefinition.Queries;
using SLADefinitionModel = Pelbefen.Domain.Entities.HelpDesk.SLADefinition;

namespace Pelbefen.BusinessLogic.HelpDesk.SLADefinition.QueryHandlers
{
    public class GetSLADefinitionQueryHandler : GetQueryHandler<GetSLADefinitionQuery, SLADefinitionModel>
    {
        public GetSLADefinitionQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<SLADefinitionModel> GetReadDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetSLADefinitionQuery request, CancellationToken cancellationToken)
        {
            // Both include paths must be on the request before GetAsync. The request itself is
            // passed as the query, so the repository sees them.
            request.AddWith(nameof(SLADefinitionModel.Name) + ".Entries");
            request.AddWith(nameof(SLADefinitionModel.Description) + ".Entries");

            var daoItem = await GetReadDAORepository().GetAsync(request.Id, request);
            // Convert runs the mapping lambda on whatever GetAsync returned for request.Id.
            return new CommandResult(daoItem.Convert(x =>
              {
                  var item = mapper.Map<SLADefinitionDto>(x);
                  // The null-conditional calls leave the translated text null when the entity has
                  // no Name or Description object, rather than failing.
                  item.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                  item.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                  return item;
              }));
        }
    }
}
