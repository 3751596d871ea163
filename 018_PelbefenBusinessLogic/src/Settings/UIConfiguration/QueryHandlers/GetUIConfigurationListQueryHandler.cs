/*
 * Returns the UI configurations that match a key and a view definition id. Handle goes straight to
 * the UserUIConfiguration repository's key-and-view lookup and never calls the base list query.
 * GetReadDAORepository is there for the base class only.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIConfiguration.Queries;

namespace Pelbefen.BusinessLogic.Settings.UIConfiguration.QueryHandlers
{
    public class GetUIConfigurationListQueryHandler :
        GetListQueryHandler<GetUIConfigurationsListQuery,
            Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration>,
        IRequestHandler<GetUIConfigurationsListQuery, ICommandResult>
    {
        private readonly ICallingUserService callingUserService;

        public GetUIConfigurationListQueryHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            :base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override IReadDAORepository<Pelbefen.Domain.Entities.UserConfiguration.UIConfiguration> GetReadDAORepository()
        {
            return this._context.UserUIConfiguration;
        }

        public override async Task<ICommandResult> Handle(GetUIConfigurationsListQuery request, CancellationToken cancellationToken)
        {
            // A missing ViewDefinitionId becomes the type's default value, so the lookup still
            // runs and matches on that default instead of ignoring the view.
            var configs = await this._context.UserUIConfiguration.GetByKeyAndViewDefinitionIdAsync(request.Key, request.ViewDefinitionId.GetValueOrDefault());

            // The repository result is wrapped as it comes back, with no mapping step.
            return new CommandResult(configs);
        }
    }
}
