/*
 * Deletes a UI view definition together with the rows that hang off it. Handle loads the view and
 * returns NotFound or Forbidden early. It then removes the view's user UI configurations and data
 * filters. When the view's DefaultCode matches an asset CI type, it also removes every user view
 * with the same view code and default code, along with their configurations and filters. The base
 * DeleteCommandHandler.Handle runs last for the view itself. A user-owned view that has a matching
 * predefined template still gets deleted, but its result is turned into Conflict.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.CommandHandlers
{
    internal class DeleteUIViewDefinitionCommandHandler : DeleteCommandHandler<DeleteUIViewDefinitionCommand, Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        public DeleteUIViewDefinitionCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.UserConfiguration.UIViewDefinition> GetCRUDDAORepository()
        {
            return _context.UIViewDefinition;
        }

        public override async Task<ICommandResult> Handle(DeleteUIViewDefinitionCommand request, CancellationToken cancellationToken)
        {
            var viewResult = await _context.UIViewDefinition.GetAsync(request.Id);
            var view = viewResult.Data.FirstOrDefault();

            if (view == null)
            {
                return new CommandResult(ResultStatus.NotFound);
            }

            // Forbidden is returned only when the view is predefined, has a DefaultCode and is not
            // IsUserDefined. Predefined views without a DefaultCode, and user-defined ones, go on
            // to deletion.
            if (view.IsPredefined) 
            {
                if (view.DefaultCode != null && !view.IsUserDefined) 
                {
                    return new CommandResult(ResultStatus.Forbidden, "Cannot remove system template");
                }
            }

            bool viewHasTemplate = false;
            // The template check applies only to views that have both a default code and an owner.
            if (view.DefaultCode != null)
            {
                if (view.UserIdentityId != null)
                {
                    // The call passes true for the template flag and Guid.Empty as the identity,
                    // and reuses the view's own view code and default code.
                    var defaults = (await _context.UIViewDefinition.GetByDefaultCode(view.ViewCode, view.DefaultCode.Value, true, Guid.Empty, new DataQuery())).Data;
                    foreach (var temp in defaults)
                    {
                        // A template counts only if its IsUser value equals the deleted view's.
                        // For example, a user view matches only a template with IsUser true.
                        if (temp.IsUser == view.IsUser)
                        {
                            viewHasTemplate = true;
                        }
                    }
                }
            }

            // Children are looked up by request.Id, the same id the view was loaded with.
            var assignedConfigurations = (await _context.UserUIConfiguration.GetByViewDefinitionId(request.Id)).Data;
            var assignedFilters = (await _context.UIViewDataFilter.GetByViewDefinitionId(request.Id)).Data;

            foreach (var conf in assignedConfigurations)
            {
                await _context.UserUIConfiguration.RemoveAsync(conf.Id);
            }

            foreach (var fil in assignedFilters)
            {
                await _context.UIViewDataFilter.RemoveAsync(fil.Id);
            }

            if(view.DefaultCode != null)
            {
                //Remove all components
                var assetType = (await _context.AssetCITypesRepository.GetAsync(view.DefaultCode.Value)).Data.FirstOrDefault();
                // The DefaultCode is used as an asset CI type id. The cascade to other users'
                // views runs only when such a type exists.
                if(assetType != null)
                {
                    var associatedViews = (await _context.UIViewDefinition.GetUserViewsByDefaultCode(view.ViewCode, view.DefaultCode.Value, new DataQuery())).Data;
                    foreach(var v in associatedViews)
                    {
                        var vConfigurations = (await _context.UserUIConfiguration.GetByViewDefinitionId(v.Id)).Data;
                        var vFilters = (await _context.UIViewDataFilter.GetByViewDefinitionId(v.Id)).Data;

                        foreach (var conf in vConfigurations)
                        {
                            await _context.UserUIConfiguration.RemoveAsync(conf.Id);
                        }

                        foreach (var fil in vFilters)
                        {
                            await _context.UIViewDataFilter.RemoveAsync(fil.Id);

                        }
                        // Each associated view is removed after its own configurations and
                        // filters.
                        await _context.UIViewDefinition.RemoveAsync(v.Id);
                    } 
                }
            }

            // The base handler is called only after all child rows have been removed.
            var result = await base.Handle(request, cancellationToken);

            if (viewHasTemplate)
            {
                // This replaces the base result, whatever its status, with Conflict carrying the
                // deleted id.
                return new CommandResult(request.Id) { CommandStatus = ResultStatus.Conflict };
            }

            return result;
        }
    }
}
