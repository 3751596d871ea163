/*
 * Keeps a configuration item's relations in step with the CI ids held in its relation-mapping
 * attribute values. For each attribute value, it loads the attribute definition and skips the
 * value unless the control options turn on SyncCIRelations. Otherwise it reads the relations of
 * the definition's relation type, disables those whose other CI is no longer listed, and creates
 * relations for listed CIs that have none. It commits once per attribute value.
 */
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRelations;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;


namespace Pelbefen.BusinessLogic.CMDB.ConfigurationItem.CommandHandlers;

internal class AutoRelationAttributeHandler(DAOContext context, IServiceProvider serviceProvider)
{
    private readonly DAOContext _context = context;
    private readonly IServiceProvider _serviceProvider = serviceProvider;
    public async Task HandleRangeAsync(IEnumerable<AttributeValueForManipulationDto> ciRelationMappingAttributes, Guid updatingCI)
    {
        if (ciRelationMappingAttributes != null && ciRelationMappingAttributes.Any())
        {
            foreach (var ciRelationMapping in ciRelationMappingAttributes)
                await new AutoRelationAttributeHandler(_context, _serviceProvider).HandleAsync(ciRelationMapping, updatingCI);
        }
    }
    
    private async Task HandleAsync(AttributeValueForManipulationDto ciRelationMappingAttributes, Guid updatingCI)
    {
        var definition = await _context.AttributeDefinitionDAORepository.GetAsNoTranckingAsync(ciRelationMappingAttributes.AttributeId);
        var opts = definition.DeserializeControlOptions();

        if (!opts.SyncCIRelations) return;

        var attributeCIValues = ciRelationMappingAttributes.IdValueList;
        
        // The definition must carry a relation type whenever syncing is on; if it is null, .Value
        // throws InvalidOperationException.
        var relationTypeId = definition.CIRelationTypeId!.Value;
        var ciRelationService = new ConfigurationItemRelationService(_context, _serviceProvider);

        // When AttributeValueIsRelationParent is false, the updating CI is the parent and the
        // listed CIs are its children; otherwise the listed CIs are the parents.
        bool isParentSide = !opts.AttributeValueIsRelationParent;

        var existingRelations = isParentSide
            ? await _context.CIRelationRepository.GetAllForParentConfigurationItem(updatingCI, relationTypeId)
            : await _context.CIRelationRepository.GetAllForChildConfigurationItems(updatingCI, relationTypeId);

        Func<Pelbefen.Domain.Entities.CMDB.Relations.CIRelation, Guid> getTargetCiId = r => isParentSide ? r.ChildCIId : r.ParentCIId;

        // Example: the existing relations point to A and B and the attribute lists B and C, so
        // only the relation to A is disabled here.
        var relationsToDisable = existingRelations
            .Where(r => !attributeCIValues.Contains(getTargetCiId(r)))
            .Select(r => new DisableCIRelationCommand(r.Id))
            .ToList();

        foreach (var disableCmd in relationsToDisable)
        {
            await ciRelationService.DisableCIRelationAsync(disableCmd);
        }

        // The targets of all relations fetched above are counted as existing, so in the example
        // only C is new.
        var existingRelationCIs = existingRelations.Select(getTargetCiId).ToHashSet();
        var newRelationCIs = attributeCIValues
            .Where(ciId => !existingRelationCIs.Contains(ciId))
            .ToList();

        if (newRelationCIs.Any())
        {
            // On the parent side a single command carries every new child, while on the child side
            // each new parent needs its own command.
            if (isParentSide)
            {
                var createCmd = new CreateCIRelationCommand
                {
                    ParentCIId = updatingCI,
                    ChildCIIds = newRelationCIs,
                    RelationTypeId = relationTypeId,
                    AttributeValues = new List<AttributeValueForManipulationDto>()
                };
                await ciRelationService.CreateCIRelationsAsync(createCmd);
            }
            else
            {
                var createCmds = newRelationCIs.Select(targetId => new CreateCIRelationCommand
                {
                   ParentCIId = targetId,
                   ChildCIId = updatingCI,
                   RelationTypeId = relationTypeId,
                   AttributeValues = new List<AttributeValueForManipulationDto>()
                });
                
                foreach (var createCmd in createCmds)
                    await ciRelationService.CreateCIRelationsAsync(createCmd);
            }
        }

        await _context.CommitAsync();
    }
}
