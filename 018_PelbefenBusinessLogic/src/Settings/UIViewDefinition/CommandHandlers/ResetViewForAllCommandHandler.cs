/*
 * Resets a predefined view for every user by deleting the user views derived from it. Handle loads
 * the base view and answers BadRequest unless it exists, has a DefaultCode and is predefined. It
 * then finds the user views by the base view's ViewCode and DefaultCode. For each one it removes
 * its UI configurations and data filters, then the view itself, and one commit at the end follows
 * all the removals.
 */
using AutoMapper;
using AutoMapper.Internal;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.CommandHandlers
{
    public class ResetViewForAllCommandHandler : UpdateCommandHandler<ResetViewForAllCommand, Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        public ResetViewForAllCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }
        protected override ICRUDDAORepository<Domain.Entities.UserConfiguration.UIViewDefinition> GetCRUDDAORepository()
        {
            return this._context.UIViewDefinition;
        }
        public override async Task<ICommandResult> Handle(ResetViewForAllCommand request, CancellationToken cancellationToken)
        {
            var baseViewDefinition = (await this._context.UIViewDefinition.GetAsync(request.Id, new DataQuery().AddWith("UIConfigurations").AddWith("UIViewDataFilters"))).Data.FirstOrDefault();

            // Every check must pass. A missing view, a view without a DefaultCode or a view that
            // is not predefined all give BadRequest, and nothing is removed. The checks also guard
            // the DefaultCode.Value read below.
            if (baseViewDefinition == null || baseViewDefinition.DefaultCode == null || !baseViewDefinition.IsPredefined)
            {
                return new CommandResult()
                {
                    CommandStatus = ResultStatus.BadRequest
                };
            }

            var resetDefinitions = (await this._context.UIViewDefinition.GetUserViewsByDefaultCode(baseViewDefinition.ViewCode, baseViewDefinition.DefaultCode.Value, new DataQuery())).Data;

            // A view's configurations and filters are removed before the view itself, so none are
            // left pointing at a removed view.
            foreach (var viewDefinition in resetDefinitions)
            {
                var assignedConfigurations = (await this._context.UserUIConfiguration.GetByViewDefinitionId(viewDefinition.Id)).Data;
                var assignedFilters = (await this._context.UIViewDataFilter.GetByViewDefinitionId(viewDefinition.Id)).Data;

                foreach (var configuration in assignedConfigurations)
                {
                    await this._context.UserUIConfiguration.RemoveAsync(configuration.Id);
                }

                foreach (var filter in assignedFilters)
                {
                    await this._context.UIViewDataFilter.RemoveAsync(filter.Id);
                }

                await this._context.UIViewDefinition.RemoveAsync(viewDefinition.Id);

            }

            // The only commit in this handler comes after every removal has been issued.
            await this._context.CommitAsync();

            return new CommandResult()
            {
                CommandStatus = ResultStatus.OK
            };
        }
    }
}
