/*
 * Creates a UI view definition from a create command. CreateViewDefinition maps the command onto a
 * new entity and stamps fresh ids and the context's DralaDexId onto it and onto its child filters,
 * configurations and conditional-group links. Handle then, when the new view is marked default,
 * clears the default flag on the existing views that share its view code and owner, and adds the
 * new view. All of these changes are saved by the single CommitAsync at the end.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.CommandHandlers
{
    public class CreateUIViewDefinitionCommandHandler : CreateCommandHandler<CreateUIViewDefinitionCommand, Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        /// <summary>
        /// Supplies the identity id that becomes the owner of every view that is not predefined.
        /// </summary>
        private readonly ICallingUserService callingUserService;

        public CreateUIViewDefinitionCommandHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override DataAccess.Core.Repositories.Common.ICRUDDAORepository<Domain.Entities.UserConfiguration.UIViewDefinition> GetCRUDDAORepository()
        {
            return _context.UIViewDefinition;
        }
        public override async Task<ICommandResult> Handle(CreateUIViewDefinitionCommand request, CancellationToken cancellationToken)
        {
            var dao = CreateViewDefinition(request);

            if (request.IsDefault)
            {
                // The owner comes from dao.UserIdentityId, which is null for predefined views. The
                // two false arguments are the exclusion flags that the list handler fills from
                // WithouthAssetCITypeView and WithouthDocumentTypeView.
                var defaultViews = (await _context.UIViewDefinition.GetByViewCode(request.ViewCode, dao.UserIdentityId, false, false, new DataQuery())).Data;

                foreach (var def in defaultViews)
                {
                    if (def.IsDefault)
                    {
                        def.IsDefault = false;
                        // Only views that are currently default are edited, so at most the former
                        // defaults change. Nothing is saved until CommitAsync below.
                        await GetCRUDDAORepository().EditAsync(def);
                    }
                }
            }

            await GetCRUDDAORepository().AddAsync(dao);
            await _context.CommitAsync();

            // The id returned is the one generated in CreateViewDefinition, so it is known before
            // the commit.
            return new CommandResult(dao.Id);
        }

        public Domain.Entities.UserConfiguration.UIViewDefinition CreateViewDefinition(CreateUIViewDefinitionCommand request)
        {

            var dao = mapper.Map<Domain.Entities.UserConfiguration.UIViewDefinition>(request);
            // The id is set before the children are stamped, because each child copies it into
            // UIViewDefinitionId.
            dao.Id = Guid.NewGuid();
            dao.DralaDexId = _context.DralaDexId;
            // Predefined views get no owner, and all other views belong to the calling user.
            dao.UserIdentityId = request.IsPredefined ? null : callingUserService.IdentityId;

            if(dao.IsPredefined)
            {
                // For example, a Name of "Orders" with IsUser true and IsAgent false becomes
                // "Orders client template". Any other combination becomes "Orders template".
                if (dao.IsUser && !dao.IsAgent) dao.Name += " client template"; else dao.Name += " template";
                // A DefaultCode supplied by the command is kept. Otherwise a new one is generated,
                // so every predefined view leaves with a DefaultCode.
                dao.DefaultCode = dao.DefaultCode != null ? dao.DefaultCode : Guid.NewGuid();
            }

            foreach (var fil in dao.UIViewDataFilters)
            {
                fil.Id = Guid.NewGuid();
                fil.DralaDexId = _context.DralaDexId;
                fil.UIViewDefinitionId = dao.Id;
            }

            if (dao.UIConfigurations != null)
            {
                foreach (var conf in dao.UIConfigurations)
                {
                    conf.Id = Guid.NewGuid();
                    conf.UIViewDefinitionId = dao.Id;
                    conf.DralaDexId = _context.DralaDexId;
                }
            }

            // Each group id becomes one link row pointing at the new view, so two ids give two
            // rows. If UserConditionalGroupIds is null, the collection is set to null.
            dao.ViewDefinitionUserConditionalGroups = request.UserConditionalGroupIds?.ConvertAll(x => new UIViewDefinitionUserConditionalGroup{ Id = Guid.NewGuid(), UIViewDefinitionId = dao.Id, UserConditionalGroupId = x});

            return dao;
        }
    }
}
