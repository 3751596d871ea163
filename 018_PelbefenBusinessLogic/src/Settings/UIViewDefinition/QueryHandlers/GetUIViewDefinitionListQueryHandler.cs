/*
 * Lists UI view definitions for the calling user. It picks one repository query from the request's
 * flags and the caller's role and permissions, then trims the list by conditional groups. Handle
 * checks the cases in order: all default templates across view codes, lookup by DefaultCode,
 * default templates for one view code (handled separately for agents and other users), everything
 * with templates for holders of the view-all permission, and finally the caller's own views. Every
 * path except the first two passes its result through RemoveNotPermittedViews.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Domain.Entities.UserConfiguration;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.UIViewDefinition.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Settings.UIViewDefinition.QueryHandlers
{
    public class GetUIViewDefinitionListQueryHandler : GetListQueryHandler<GetUIViewDefinitionListQuery, Domain.Entities.UserConfiguration.UIViewDefinition>
    {
        /// <summary>
        /// This permission decides both whether the "all with templates" query is used and whether
        /// RemoveNotPermittedViews trims anything.
        /// </summary>
        private const int ViewAllPermissionCode = 377;

        private readonly ICallingUserService callingUserService;

        public GetUIViewDefinitionListQueryHandler(DAOContext context, ICallingUserService callingUserService, IMapper mapper) : base(context, mapper)
        {
            this.callingUserService = callingUserService;
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.UserConfiguration.UIViewDefinition> GetReadDAORepository()
        {
            return _context.UIViewDefinition;
        }

        public override async Task<ICommandResult> Handle(GetUIViewDefinitionListQuery request, CancellationToken cancellationToken)
        {
            //Get all default code view
            if (request.AllViewCodes && request.DeafultTemplate)
            {
                if (callingUserService.UserIsAgent())
                {
                    return new CommandResult(await _context.UIViewDefinition.GetAllDefaultTemplate());
                }
                else
                {
                    // A caller identity is required here: .Value throws InvalidOperationException
                    // when IdentityId is null.
                    return new CommandResult(await _context.UIViewDefinition.GetAllDefaultTemplateForUser(callingUserService.IdentityId.Value));
                }
            }

            if (request.DefaultCode != null)
            {
                // This path takes precedence over every branch below and returns its list without
                // trimming.
                return new CommandResult(await _context.UIViewDefinition.GetByDefaultCode(request.ViewCode, request.DefaultCode.Value, request.DeafultTemplate, callingUserService.IdentityId.Value, request));
            }

            //get my sets
            if (request.DeafultTemplate)
            {
                // Non-agents are queried by view code alone, without the exclusion flags agents
                // pass.
                if (!callingUserService.UserIsAgent())
                {

                    var uiPageDefinitions = await _context.UIViewDefinition.GetDefaultTemplateByViewCodeForUser(request.ViewCode,
                        request);
                    
                    uiPageDefinitions = await RemoveNotPermittedViews(uiPageDefinitions, request);

                    return new CommandResult(uiPageDefinitions);
                }

                // Agents pass all three exclusion flags, including WithouthCITypeView, which no
                // other path uses.
                var uiPageDefinitionsforAgent = await _context.UIViewDefinition.GetDefaultTemplateByViewCodeForAgent(request.ViewCode, request.WithouthAssetCITypeView,
                    request.WithouthDocumentTypeView, request.WithouthCITypeView, request);
                uiPageDefinitionsforAgent = await RemoveNotPermittedViews(uiPageDefinitionsforAgent, request);
                return new CommandResult(uiPageDefinitionsforAgent);
            }

            //Get all with templates
            if (await callingUserService.UserHasPermissionAsync(ViewAllPermissionCode, _context))
            {
                var viewsWithDefault = await _context.UIViewDefinition.GetByViewCodeWithDefault(
                    request.ViewCode, 
                    callingUserService.IdentityId.Value, 
                    request.WithouthAssetCITypeView, 
                    request.WithouthDocumentTypeView, 
                    request);
                viewsWithDefault = await RemoveNotPermittedViews(viewsWithDefault, request);
                return new CommandResult(viewsWithDefault);
            }

            //return only my assigned sets
            var viewsbyCode = await _context.UIViewDefinition.GetByViewCode(
                request.ViewCode, 
                callingUserService.IdentityId.Value, 
                request.WithouthAssetCITypeView, 
                request.WithouthDocumentTypeView, 
                request);
            viewsbyCode = await RemoveNotPermittedViews(viewsbyCode, request);
            return new CommandResult(viewsbyCode);
        }

        /// <summary>
        /// Returns the list unchanged for permission holders. For everyone else, it finds unowned
        /// views of the same view code that are restricted to conditional groups, none of which the
        /// caller belongs to. Any listed view sharing such a view's DefaultCode is then dropped.
        /// For example, a template with DefaultCode D restricted to groups {A, B} removes every D
        /// view for a caller in {C} but keeps them for a caller in {B}. A template with no groups
        /// restricts no one.
        /// </summary>
        public async Task<DataAccessResult<Domain.Entities.UserConfiguration.UIViewDefinition>> RemoveNotPermittedViews(
            DataAccessResult<Domain.Entities.UserConfiguration.UIViewDefinition> uiViewDefinitions,
            GetUIViewDefinitionListQuery request)
        {
            if (!await callingUserService.UserHasPermissionAsync(ViewAllPermissionCode, _context))
            {
                // When the caller has no identity, GetValueOrDefault passes Guid.Empty.
                var userGroups = await _context.UserConcreteGroupRepository.GetAllIdsByUserIdentityAsync(callingUserService.IdentityId.GetValueOrDefault(), null);

                var modelTemplates = (await _context.UIViewDefinition.GetByViewCode(request.ViewCode, null, false, false, new DataQuery().AddWith(nameof(Domain.Entities.UserConfiguration.UIViewDefinition.ViewDefinitionUserConditionalGroups)))).Data;

                // Only views without an owner count as restricting templates, and only if they
                // list at least one group.
                var filteredTemplates = modelTemplates.Where(x => !x.UserIdentityId.HasValue)
                     .Where(x => x.ViewDefinitionUserConditionalGroups.Any() && !x.ViewDefinitionUserConditionalGroups
                         .Any(ug => userGroups.Contains(ug.UserConditionalGroupId))).ToList();

                // RemoveAll edits the incoming list in place. Views with no DefaultCode are never
                // removed.
                uiViewDefinitions.Data.RemoveAll(x => x.DefaultCode.HasValue && filteredTemplates
                    .Any(ft => ft.DefaultCode == x.DefaultCode));
            }

            // Only Data is carried into the new result, and it is the same list that was trimmed
            // above.
            return new DataAccessResult<Domain.Entities.UserConfiguration.UIViewDefinition>(uiViewDefinitions.Data);
        }
    }
}
