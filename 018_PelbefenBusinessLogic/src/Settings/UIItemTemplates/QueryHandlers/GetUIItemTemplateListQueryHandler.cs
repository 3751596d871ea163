/*
 * Lists UI item templates, narrowed to one view definition when the query names one. With a
 * ViewDefinitionId, the UIItemTemplates repository's view lookup is called. Without one, the
 * request falls through to the base list handler, which reads through GetReadDAORepository.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

namespace Pelbefen.BusinessLogic.Settings.UIItemTemplates.QueryHandlers
{
    public class GetUIItemTemplateListQueryHandler : GetListQueryHandler<GetUIItemTemplateListQuery, UIItemTemplate>, IRequestHandler<GetUIItemTemplateListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;

        public GetUIItemTemplateListQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            :base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<UIItemTemplate> GetReadDAORepository()
        {
            return this._context.UIItemTemplates;
        }

        public override async Task<ICommandResult> Handle(GetUIItemTemplateListQuery request, CancellationToken cancellationToken)
        {
            if (request.ViewDefinitionId != null)
            {
                // The whole request goes to the repository together with the view id, and the
                // result is wrapped unchanged in the command result.
                var dao = await this._context.UIItemTemplates.GetAllByViewDefinition(request.ViewDefinitionId.Value, request);
                return new CommandResult(dao);
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
