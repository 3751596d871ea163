/*
 * Updates an existing CI relation and records its history in one commit. The relation is loaded
 * with its attribute values, and its parent, child and relation type are overwritten from the
 * command. Submitted attribute values are then validated and mapped by an AttributeService scoped
 * to CMDB CI relations. History rows built from the relation's tracked changes are added, and
 * everything is committed. A missing relation returns NotFound, and failed validation returns
 * UnprocessableEntity with nothing saved. After the commit, access-permission inheritance runs for
 * the parent CI when a configuration flag is enabled.
 */
namespace Pelbefen.BusinessLogic.CMDB.CIRelation.CommandHandlers;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;

using DataAccess.Core.Repositories.Common;

using Microsoft.Extensions.DependencyInjection;

using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using Utilities.DataQueries;

internal class UpdateCIRelationCommandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider,
    CIRelationHistoryService historyService) 
    : UpdateCommandHandler<UpdateCIRelationCommand, CIRelation>(context, mapper, serviceProvider)
{
    private readonly ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>();

    protected override ICRUDDAORepository<CIRelation> GetCRUDDAORepository()
    {
        return _context.CIRelationRepository;
    }

    public override async Task<ICommandResult> Handle(UpdateCIRelationCommand request, CancellationToken cancellationToken)
    {
        // All CMDB (1) attribute definitions of CI relations (10) are loaded; they are passed to
        // the history service to describe changed values.
        var ciAttributes = (await _context.AttributeDefinitionDAORepository.GetAllAsync(1, 10, new DataQuery())).Data;

        // AttributeValues is loaded with the relation so that validation and mapping work on its
        // existing values. A missing id yields null here and is reported as not found.
        var relation = (await _context.CIRelationRepository.GetAsync(request.Id,
            new DataQuery().AddWith("AttributeValues"))).Data.FirstOrDefault();

        if (relation == null)
        {
            return new CommandResult(Utilities.ResultStatus.NotFound, string.Empty);
        }

        // The keys are assigned before validation, so Validate receives the relation with its new
        // parent, child and type already set.
        relation.ChildCIId = request.ChildCIId;
        relation.ParentCIId = request.ParentCIId;
        relation.RelationTypeId = request.RelationTypeId;

        // The same service instance is reused for validation, mapping and the inheritance service
        // further down.
        var attributeService = new AttributeService(_context, Shared.Common.MHModule.CMDB, Shared.Common.BusinessObjectType.CIRelation);
        var errors = await attributeService.Validate(relation, request.AttributeValues);

        // Returning here skips EditAsync and CommitAsync, so a rejected update persists nothing
        // through this handler.
        if (!string.IsNullOrEmpty(errors))
        {
            return new CommandResult(Utilities.ResultStatus.UnprocessableEntity, errors);
        }

        await attributeService.Map(relation, request.AttributeValues);
        await _context.CIRelationRepository.EditAsync(relation);
        // History is derived from relation.Changes after EditAsync and added before the single
        // CommitAsync, so the edit and its history rows are saved together.
        var relationHistory = await historyService.GetCIRelationHistory(relation, relation.Changes, ciAttributes);

        if (relationHistory.Any())
        {
            foreach (var h in relationHistory)
            {
                await _context.ConfigurationItemRelationHistory.AddAsync(h);
            }
        }

        await _context.CommitAsync();

        // This runs only after the commit, on the saved relation; it passes the parent CI's type
        // id to the inheritance check.
        if (await _context.Configuration.GetBoolValue(Shared.ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled))
        {
            var parentCIClassName = await _context.ConfigurationItemRepository.GetConfigurationItemTypeId(request.ParentCIId);
            var service = new AccessPermissionCIRelationInheriteService(_context, serviceProvider, attributeService);
            await service.InheriteIfRequired(request.ParentCIId, parentCIClassName, request.RelationTypeId);
        }

        // On success the result carries only the updated relation's id.
        return new CommandResult(relation.Id);
    }
}
