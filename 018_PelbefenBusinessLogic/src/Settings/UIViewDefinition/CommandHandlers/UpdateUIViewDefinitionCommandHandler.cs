/*
 * Updates a view definition from the command, including its data filters, UI configurations and
 * user conditional group links. When the view is marked default, the caller's other views with the
 * same ViewCode lose their default flag first. Incoming filters and configurations then get ids,
 * this view's id and the DralaDexId. Next the stored view is loaded, the request is mapped over it
 * and it is marked edited. Its conditional group links are deleted and recreated from
 * UserConditionalGroupIds, and one final commit follows.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.CommandHandlers
{
    internal class UpdateUIViewDefinitionCommandHandler : UpdateCommandHandler<UpdateUIViewDefinitionCommand, Pelbefen.Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        private readonly ICallingUserService callingUserService;

        public UpdateUIViewDefinitionCommandHandler(Pelbefen.DataAccess.Core.Context.DAOContext context, ICallingUserService callingUserService, IMapper mapper)
            : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override ICRUDDAORepository<Pelbefen.Domain.Entities.UserConfiguration.UIViewDefinition> GetCRUDDAORepository()
        {
            return this._context.UIViewDefinition;
        }
        protected override IEnumerable<string> AdditionalIncludes => new List<string>() { "UIViewDataFilters" };

        public override async Task<ICommandResult> Handle(UpdateUIViewDefinitionCommand request, CancellationToken cancellationToken)
        {
            if (request.IsDefault)
            {
                // These are views fetched by ViewCode for the calling identity. The loop clears
                // only those that are still default and are not this view, so among the fetched
                // views only this one can stay default.
                var otherDefaultViews = (await this._context.UIViewDefinition.GetByViewCode(request.ViewCode, this.callingUserService.IdentityId, false, false, new DataQuery())).Data;

                foreach (var updateView in otherDefaultViews)
                {
                    if (updateView.IsDefault == true && updateView.Id != request.Id)
                    {
                        updateView.IsDefault = false;
                        await this.GetCRUDDAORepository().EditAsync(updateView);
                    }
                }

            }


            // Incoming filters get a new id when the id is empty and are bound to this view and
            // the current context's DralaDexId before mapping. This assumes UIViewDataFilters
            // is never null.
            foreach (var filter in request.UIViewDataFilters)
            {
                // An empty id marks a filter that has no id yet; non-empty ids are kept as sent.
                if (filter.Id == Guid.Empty)
                {
                    filter.Id = Guid.NewGuid();
                }
                // Filters are always bound to the view in the request, whatever view id they
                // arrived with.
                filter.UIViewDefinitionId = request.Id;
                filter.DralaDexId = this._context.DralaDexId;
            }

            // Unlike the filters, the configurations may be null, and a null list skips this
            // stamping.
            if (request.UIConfigurations != null)
            {
                foreach (var uiConfiguration in request.UIConfigurations)
                {
                    if (uiConfiguration.Id == Guid.Empty)
                    {
                        uiConfiguration.Id = Guid.NewGuid();
                    }
                    uiConfiguration.UIViewDefinitionId = request.Id;
                    uiConfiguration.DralaDexId = this._context.DralaDexId;
                }
            }

            var dataQuery = new DataQuery()
                .AddWith("UIViewDataFilters")
                .AddWith("ViewDefinitionUserConditionalGroups");

            // UIConfigurations is included only when the request has at least one; null and empty
            // lists both skip it.
            if (request.UIConfigurations?.Any() == true)
            {
                dataQuery = dataQuery.AddWith("UIConfigurations");
            }

            var dao = await this.GetCRUDDAORepository().GetAsync(request.Id, dataQuery);

            // IsPredefined is forced to true on the request when the stored view is predefined, so
            // a false from the request never reaches the mapping below.
            if (dao.Data[0].IsPredefined)
            {
                request.IsPredefined = true;
            }


            // The request is mapped onto the loaded entity in place, after the stamping and
            // default handling above, so the stamped ids and flags are what get copied.
            this.mapper.Map(request, dao.Data[0]);

            //Handle UserConditionalGroups
            var groupsToRemove = dao.Data[0].ViewDefinitionUserConditionalGroups?.ToList();
            // Remove all existing associations from the navigation list
            dao.Data[0].ViewDefinitionUserConditionalGroups?.Clear();

            // Mark the parent as Modified
            await this.GetCRUDDAORepository().EditAsync(dao.Data[0]);

            // Explicitly delete the join-table rows for removed groups
            if (groupsToRemove != null)
            {
                foreach (var group in groupsToRemove)
                {
                    await this._context.UIViewDefinitionUserConditionalGroup.RemoveAsync(group.Id);
                }
            }

            // Create new associations
            dao.Data[0].ViewDefinitionUserConditionalGroups = request.UserConditionalGroupIds?.ConvertAll(x => new UIViewDefinitionUserConditionalGroup()
            {
                Id = Guid.NewGuid(),
                UIViewDefinitionId = dao.Data[0].Id,
                UserConditionalGroupId = x,
            });
            // A null UserConditionalGroupIds leaves the list null, so no new links are added and
            // every old one stays removed.
            if (dao.Data[0].ViewDefinitionUserConditionalGroups != null)
            {
                foreach (var group in dao.Data[0].ViewDefinitionUserConditionalGroups)
                {
                    await this._context.UIViewDefinitionUserConditionalGroup.AddAsync(group);
                }
            }

            // This handler's only commit comes after every default change, edit, removal and
            // addition above.
            await this._context.CommitAsync();

            // The result wraps the whole GetAsync query result, not just the updated entity.
            return new CommandResult(dao);
        }
    }
}
