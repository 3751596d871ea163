/*
 * Clones one business object chosen by the request's object type, using the repository on the
 * shared DAOContext that matches that type. Each case first reads the source's display name in the
 * user's language, then calls that repository's clone method. A single commit then saves
 * everything the case did. The handler returns the new id with a localized info message that names
 * the source. Knowledge base posts are checked for permission before anything is read or cloned.
 * Asset CI types also clone their form definition.
 */
using MediatR;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Domain.Entities.Roles;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Helpdesk;
using Pelbefen.Utilities;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CommandResult = Pelbefen.BusinessLogic.Common.Commands.CommandResult;

namespace Pelbefen.BusinessLogic.Common.Handlers
{
    /// <summary>
    /// Handles CloneCommand through MediatR. Every case reads from and writes to the same context,
    /// so one CommitAsync at the end covers all of them.
    /// </summary>
    public class CloneCommandHandler : IRequestHandler<CloneCommand, ICommandResult>
    {
        private readonly DataPermissionService dataPermissionService;
        private readonly DAOContext context;
        private readonly IStringLocalizer<CloneCommandHandler> localizer;
        private readonly ICallingUserService callingUserService;

        public CloneCommandHandler(DAOContext context, IStringLocalizer<CloneCommandHandler> localizer, ICallingUserService callingUserService, DataPermissionService dataPermissionService)
        {
            this.dataPermissionService = dataPermissionService;
            this.context = context;
            this.localizer = localizer;
            this.callingUserService = callingUserService;
        }

        /// <summary>
        /// The name is read before the clone call so that the message shows the source's name and
        /// not the clone's. If the type has no case in the switch, the name stays empty, cloneId
        /// stays Guid.Empty, and the handler still commits and returns OK.
        /// </summary>
        public async Task<ICommandResult> Handle(CloneCommand request, CancellationToken cancellationToken)
        {
            string name = "";
            Guid cloneId = Guid.Empty;

            switch (request.ClonedObjectType)
            {
                case BusinessObjectType.Formdefinition:
                    // Data[0] assumes the lookup found the source. If the result is empty, this
                    // throws before any clone is made or committed.
                    name = (await context.FormDefinitionRepository.GetAsync(request.ClonedObjectId)).Data[0].Name;
                    cloneId = await context.FormDefinitionRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.AssetCIType:
                    // AddWith("Name.Entries") loads the localized name entries, which GetName
                    // needs to pick the text for context.UserLanguage.
                    name = (await context.AssetCITypesRepository.GetAsync(request.ClonedObjectId, new DataQuery().AddWith("Name.Entries"))).Data[0].GetName(context.UserLanguage);
                    cloneId = await context.AssetCITypesRepository.CloneAsync(request.ClonedObjectId, request.CloneName);

                    // Runs after the type clone because it needs cloneId. It copies the source
                    // type's first asset CI form under RuleConditionType.AssetCIType and keeps the
                    // form's name. The copy is bound to the new type id instead of the source id.
                    FormDefinition ciForm = await context.FormDefinitionRepository.GetFirstAssetCIFormDefinition(request.ClonedObjectId);
                    await context.FormDefinitionRepository.CloneForConditionTypeAsync(ciForm.Id, RuleConditionType.AssetCIType, ciForm.Name, request.ClonedObjectId, cloneId);
                    break;

                case BusinessObjectType.SLADefinition:
                    // The SLA lookup takes a list of ids, so the single source id is wrapped in a
                    // one-element list and the name is read from element 0.
                    var r = await context.SLADefinitionRepository.GetAsNoTrackingAsync(new List<Guid> { request.ClonedObjectId }, new DataQuery());
                    name = r.Data[0].GetName(context.UserLanguage);

                    cloneId = await context.SLADefinitionRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.WorkflowDefinition:
                    name = (await context.WorkflowRepository.GetAsync(request.ClonedObjectId, new DataQuery())).Data[0].GetName(context.UserLanguage);
                    cloneId = await context.WorkflowRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.RuleDefinition:
                    name = (await context.RuleDefinitionRepository.GetAsync(request.ClonedObjectId, new DataQuery())).Data[0].GetName(context.UserLanguage);
                    cloneId = await context.RuleDefinitionRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.UserRole:
                    name = (await context.Roles.GetAsync(request.ClonedObjectId, new DataQuery())).Data[0].Name;
                    cloneId = await context.Roles.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;
                case BusinessObjectType.ConditionalDataAccessGroup:
                    name = (await context.UserConditionalDataAccessGroupRepository.GetAsync(request.ClonedObjectId, new DataQuery())).Data[0].Name;
                    cloneId = await context.UserConditionalDataAccessGroupRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.RuleActionsDefinition:
                    name = (await context.RuleActionDefinitionRepository.GetAsync(request.ClonedObjectId, new DataQuery())).Data[0].Name;
                    cloneId = await context.RuleActionDefinitionRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.ReportDefinition:
                    name = (await context.ReportDefinitionRepository.GetAsync(request.ClonedObjectId, new DataQuery().AddWith("Name.Entries"))).Data[0].GetName(context.UserLanguage);
                    // Unlike the other cases, report clones also receive the calling identity's
                    // id.
                    cloneId = await context.ReportDefinitionRepository.CloneAsync(request.ClonedObjectId, request.CloneName, callingUserService.IdentityId);
                    break;
                case BusinessObjectType.KnowledgeBasePost:
                    // First checks that the caller can access the post itself. It then checks
                    // write access on each knowledge base or category the post is related to. Any
                    // failure returns Unauthorized before cloning or committing.
                    if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.KnowledgeBasePost, request.ClonedObjectId))
                    {
                        return new CommandResult(ResultStatus.Unauthorized);
                    }

                    List<KnowledgeBasePostRelation> destinations = (await context.KnowledgeBasePostRelationRepository.GetForKnowledgeBasePost(request.ClonedObjectId)).Data;
                    foreach (KnowledgeBasePostRelation destination in destinations)
                    {
                        // A relation that has neither a knowledge base id nor a category id is not
                        // checked at all.
                        if ((destination.KnowledgeBaseId.HasValue || destination.KnowledgeBaseCategoryId.HasValue)
                            && !await dataPermissionService.CanWriteKnowledgeBaseDestinationAsync(destination.KnowledgeBaseId, destination.KnowledgeBaseCategoryId))
                        {
                            return new CommandResult(ResultStatus.Unauthorized);
                        }
                    }

                    // Posts have a localized Title rather than a Name, so the title entries are
                    // loaded and used as the displayed name.
                    name = (await context.KnowledgeBasePostRepository.GetAsync(request.ClonedObjectId, new DataQuery().AddWith("Title.Entries"))).Data[0].Title.GetText(context.UserLanguage);
                    cloneId = await context.KnowledgeBasePostRepository.CloneAsync(request.ClonedObjectId, request.CloneName);
                    break;

                case BusinessObjectType.MobileDevicePolicy:
                    // These two cases pass null as the clone name and skip the name lookup. The
                    // info message therefore shows empty quotes.
                    cloneId = await context.MobileDevicePolicyRepository.CloneAsync(request.ClonedObjectId, null);
                    break;

                case BusinessObjectType.AgentConditionalGroup:
                    cloneId = await context.AgentConditionalGroupRepository.CloneAsync(request.ClonedObjectId, null);
                    break;
            }

            await context.CommitAsync();

            CommandResult result = new CommandResult(ResultStatus.OK)
            {
                Data = new List<Guid> { cloneId }
            };

            // The template is localized first and then filled in. For example, a source named
            // Intake gives "Item 'Intake' has been duplicated".
            result.AddInfoMessage("", string.Format(localizer["Item '{0}' has been duplicated"].Value, name));
            return result;
        }
    }
}
