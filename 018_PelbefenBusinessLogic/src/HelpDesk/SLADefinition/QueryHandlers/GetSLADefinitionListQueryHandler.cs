/*
 * Loads every SLA definition that matches the incoming list query and returns them as DTOs with
 * the name and description resolved for the current user's language. Before the repository call,
 * Handle adds two include paths to the request so that the name and description translation
 * entries are read together with each definition. The mapper fills the DTO from the entity. Then
 * the two translated fields are set from the entity's own text objects, using the DAOContext's
 * UserLanguage.
 */
using AutoMapper;
using MediatR;
using Newtonsoft.Json.Linq;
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
    public class GetSLADefinitionListQueryHandler : GetListQueryHandler<GetSLADefinitionListQuery, SLADefinitionModel>,
        IRequestHandler<GetSLADefinitionListQuery, ICommandResult>
    {
        public GetSLADefinitionListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// The base list handler reads data through this repository, so queries built on this
        /// handler target the SLA definition set of the shared DAOContext.
        /// </summary>
        protected override IReadDAORepository<SLADefinitionModel> GetReadDAORepository()
        {
            return _context.SLADefinitionRepository;
        }

        public override async Task<ICommandResult> Handle(GetSLADefinitionListQuery request, CancellationToken cancellationToken)
        {
            // The paths are built from nameof, giving "Name.Entries" and "Description.Entries". If
            // a property is renamed, the path follows it. These includes must be added before
            // GetAllAsync runs.
            request.AddWith(nameof(SLADefinitionModel.Name) + ".Entries");
            request.AddWith(nameof(SLADefinitionModel.Description) + ".Entries");

            var daoItem = await GetReadDAORepository().GetAllAsync(request);
            // Convert applies the lambda to each loaded entity and wraps the mapped DTOs in the
            // result.
            return new CommandResult(daoItem.Convert(x => 
            {
                var item = mapper.Map<SLADefinitionDto>(x);
                // A definition with no Name or Description object gets null in the translated
                // field instead of throwing.
                item.NameTranslated = x.Name?.GetText(_context.UserLanguage);
                item.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
                return item;
            }));
        }
    }
}
