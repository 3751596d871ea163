/*
 * Fetches one UI item template through the shared get query handler, reading from the
 * UIItemTemplates repository. The Handle override only forwards to the base, so the behaviour is
 * entirely the base class's.
 */
using Pelbefen.Domain.Entities.UIItemTemplates;
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries;

namespace Pelbefen.BusinessLogic.Settings.UIItemTemplates.QueryHandlers
{
    public class GetUIItemTemplateQueryHandler : GetQueryHandler<GetUIItemTemplateQuery, UIItemTemplate>
    {
        public GetUIItemTemplateQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper)
            :base(context, mapper)
        {
        }

        /// <summary>
        /// The base get handler reads through this repository.
        /// </summary>
        protected override IReadDAORepository<UIItemTemplate> GetReadDAORepository()
        {
            return this._context.UIItemTemplates;
        }

        public override Task<ICommandResult> Handle(Pelbefen.Web.DTO.Settings.UIItemTemplates.Queries.GetUIItemTemplateQuery request, CancellationToken cancellationToken)
        {
            return base.Handle(request, cancellationToken);
        }
    }
}
