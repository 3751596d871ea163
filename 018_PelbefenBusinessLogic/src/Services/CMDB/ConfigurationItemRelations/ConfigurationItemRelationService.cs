/*
 * Creates and disables relations between configuration items. Creation goes through these steps
 * for each requested child: orient the pair against the relation permits, skip duplicates and
 * license conflicts, validate and map attribute values, then commit. After a successful commit it
 * fires the rules for the new relation and refreshes integrity. Disabling ends in the same
 * integrity refresh, so permission inheritance and license data stay in step with whichever
 * relations are active. Outcomes for each child are gathered as messages on one shared
 * CommandResult, not as exceptions.
 */
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItemRelations;

public class ConfigurationItemRelationService
{
    private DAOContext _context;
    private readonly ICallingUserService _callingUserService;
    private readonly IServiceProvider _serviceProvider;
    private readonly IStringLocalizer<SharedResource> _localizer;

    /// <summary>
    /// The calling user and the localizer come from GetService, which returns null when the service
    /// is not registered, so both must be registered for the create and disable paths to work.
    /// </summary>
    public ConfigurationItemRelationService(DAOContext context,IServiceProvider serviceProvider)
    {
        _context = context;
        _serviceProvider = serviceProvider;
        _callingUserService = serviceProvider.GetService<ICallingUserService>();
        _localizer = serviceProvider.GetService<IStringLocalizer<SharedResource>>();
    }

    private ICRUDDAORepository<CIRelation> GetCRUDDAORepository()
    {
        return _context.CIRelationRepository;
    }

    #region Command

    public async Task<CommandResult> CreateCIRelationsAsync(CreateCIRelationCommand request)
    {
        // Data starts as an empty Guid list and only gains the ids of relations actually
        // committed, so skipped children leave no trace in it.
        var result = new CommandResult(ResultStatus.OK) { Data = new List<Guid>() };

        // If ChildCIIds is null or empty, create a list with ChildCIId
        var childCIIds = request.ChildCIIds?.Any() == true 
            ? request.ChildCIIds 
            : new List<Guid> { request.ChildCIId };

        // Empty ids are filtered out. If ChildCIIds is null and ChildCIId is Guid.Empty, nothing
        // is processed and the result is OK with an empty list.
        foreach (var childId in childCIIds.Where(id => id != Guid.Empty))
        {
            // Children are processed one after another on the same context, so each commit is
            // visible to the duplicate and license checks of the next child.
            await ProcessSingleRelation(request.ParentCIId, childId, request, result);
        }

        return result;
    }

    /// <summary>
    /// Returns NotFound for an unknown id and BadRequest for one that is already disabled;
    /// otherwise it returns the id.
    /// </summary>
    public async Task<ICommandResult> DisableCIRelationAsync(DisableCIRelationCommand request)
    {
        if (!await _context.CIRelationRepository.Exists(request.Id))
            return new CommandResult(ResultStatus.NotFound, $"Relation with ID {request.Id} does not exist!");

        if (await _context.CIRelationRepository.IsDisabled(request.Id))
            return new CommandResult(ResultStatus.BadRequest, $"Relation with ID {request.Id} is disabled already!");

        // The related ids are read back only when DisableAsync reports a nonzero count, so
        // integrity is refreshed only after a real state change.
        if (await _context.CIRelationRepository.DisableAsync(request.Id, _callingUserService.UserId, _callingUserService.IdentityId) != 0)
        {
            var childCIId = await _context.CIRelationRepository.GetChildCIId(request.Id);
            var parentCIId = await _context.CIRelationRepository.GetParentCIId(request.Id);
            var relationTypeId = await _context.CIRelationRepository.GetCIRelationTypeId(request.Id);

            await RefreshRelationIntegrity(parentCIId, childCIId, relationTypeId);
        }
        return new CommandResult(request.Id);
    }

    #endregion
    #region Helpers: Single Relation Processing

    /// <summary>
    /// Each early return adds an info message and leaves the status OK. Only a failed attribute
    /// validation changes the status, to UnprocessableEntity.
    /// </summary>
    private async Task ProcessSingleRelation(Guid parentId, Guid childId, CreateCIRelationCommand request, CommandResult result)
    {
        // A null result means no permit exists in either direction for these item types and this
        // relation type.
        var normalized = await NormalizeRelationAsync(parentId, childId, request.RelationTypeId);
        if (normalized is null)
        {
            result.AddInfoMessage("", _localizer["Relation not allowed!"].Value);
            return;
        }

        // 1. Check if Relation already exists
        var exists = await _context.CIRelationRepository.ExistsCIRelation(normalized.ChildId, normalized.ParentId, request.RelationTypeId);
        // Duplicates are checked in both orientations, so an existing B→A relation blocks a new
        // A→B of the same type.
        if (!exists) exists = await _context.CIRelationRepository.ExistsCIRelation(normalized.ParentId, normalized.ChildId, request.RelationTypeId);
        if (exists)
        {
            var pName = await _context.ConfigurationItemRepository.GetConfigurationItemName(normalized.ParentId);
            var cName = await _context.ConfigurationItemRepository.GetConfigurationItemName(normalized.ChildId);
            var relName = await _context.CIRelationTypesRepository.GetRelationName(request.RelationTypeId);
            result.AddInfoMessage("", string.Format(_localizer[
                "Configuration item '{0}' is already associated to configuration item '{1}' with relation '{2}'!"
              ].Value, pName, cName, relName));
            return;
        }

        // 2. Check License logic
        var constraintCheck = await ValidateLicenseConstraints(normalized.ParentId, normalized.ChildId, request.RelationTypeId);
        // The Reason text is not used; callers only see the generic localized message.
        if (!constraintCheck.IsValid)
        {
            result.AddInfoMessage("", _localizer["License has already been assigned!"].Value);
            return;
        }

        // 3. Build DAO and Validate Attributes
        var relationDao = BuildRelationEntity(normalized, request);
        // A fresh AttributeService handles both Validate and Map, so values are mapped only after
        // they passed validation.
        var attributeService = new AttributeService(_context, MHModule.CMDB, BusinessObjectType.CIRelation);
        var validationError = await attributeService.Validate(relationDao, request.AttributeValues);
        
        if (!string.IsNullOrEmpty(validationError))
        {
            result.CommandStatus = ResultStatus.UnprocessableEntity;
            result.AddErrorMessage("", validationError);
            return;
        }

        // 4. Persist
        await attributeService.Map(relationDao, request.AttributeValues);
        await _context.CIRelationRepository.AddAsync(relationDao);

        // Rules, integrity refresh and the success message run only when the commit reports
        // changed rows.
        if (await _context.CommitAsync() != 0)
        {
            // Side effects
            await new RulesInvoker(EventType.AddedNewCIRelation,
                new CIRelation() { Id = relationDao.Id }, _context, _serviceProvider)
                .Invoke();

            await RefreshRelationIntegrity(relationDao.ParentCIId, relationDao.ChildCIId, relationDao.RelationTypeId);
            
            (result.Data as List<Guid>)?.Add(relationDao.Id);
            var pName = await _context.ConfigurationItemRepository.GetConfigurationItemName(parentId);
            var cName = await _context.ConfigurationItemRepository.GetConfigurationItemName(childId);
            var relName = await _context.CIRelationTypesRepository.GetRelationName(request.RelationTypeId);

            result.AddInfoMessage("", string.Format(_localizer["Configuration item '{0}' has been associated to '{1}' by '{2}' relation."].Value,pName,cName,relName));
        }
    }

    /// <summary>
    /// Only the HasAssigned/IsAssignedTo type is restricted. For it, if either end is a license
    /// item and the repository already reports a relation of that type for it, the new relation is
    /// rejected. Every other relation type passes.
    /// </summary>
    private async Task<(bool IsValid, string Reason)> ValidateLicenseConstraints(Guid parentId, Guid childId, Guid relationTypeId)
    {
        // Check if it's a HasAssigned/IsAssignedTo relation
        var relTypeCode = await _context.CIRelationTypesRepository.GetCIRelationTypeSystemCode(relationTypeId);
        if (relTypeCode == SystemCIRelationCode.CIRelation_HasAssigned_IsAssignedTo)
        {
            // Check Child
            if (await IsLicense(childId) && await _context.CIRelationRepository.ExistsCIRelation(childId, relationTypeId))
                return (false, "License assigned");

            // Check Parent
            if (await IsLicense(parentId) && await _context.CIRelationRepository.ExistsCIRelation(parentId, relationTypeId))
                return (false, "License assigned");
        }
        return (true, string.Empty);
    }

    private async Task<bool> IsLicense(Guid ciId)
    {
        var typeCode = await _context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(ciId);
        return typeCode == SystemAssetCITypeCode.License;
    }

    /// <summary>
    /// Takes parent and child from the normalized, possibly swapped, pair. The creation audit
    /// fields are copied from the request and not derived here.
    /// </summary>
    private CIRelation BuildRelationEntity(NormalizedRelation rel, CreateCIRelationCommand request)
    {
        return new CIRelation
        {
            Id = Guid.NewGuid(),
            DralaDexId = _context.DralaDexId,
            RelationTypeId = request.RelationTypeId,
            ParentCIId = rel.ParentId,
            ChildCIId = rel.ChildId,
            CreatingIssueId = request.CreatingIssueId,
            CreatingIssueRelationId = request.CreatingIssueRelationId,
            CreatedBy = request.CreatedBy,
            CreatedByUserId = request.CreatedByUserId,
            CreatedDate = request.CreatedDate
        };
    }

    #endregion

    #region Helpers: Maintenance & Integrity
    /// <summary>
    /// Inheritance runs only when the configuration flag is set, and the flag defaults to false
    /// when it is missing. The license refresh then runs for each non-empty end whose item type is
    /// License.
    /// </summary>
    private async Task RefreshRelationIntegrity(Guid parentId, Guid childId, Guid relationTypeId)
    {
        // 1. Inheritance logic
        if (await _context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled, false))
        {
            var parentTypeId = await _context.ConfigurationItemRepository.GetConfigurationItemTypeId(parentId);
            var attributeService = new AttributeService(_context, MHModule.CMDB, BusinessObjectType.CIRelation);
            await new AccessPermissionCIRelationInheriteService(_context, _serviceProvider, attributeService)
                .InheriteIfRequired(parentId, parentTypeId, relationTypeId);
        }

        // 2. Asset Management Integrity
        var license = new InventoryLicensesService(_context, _serviceProvider);
        if (childId != Guid.Empty && await IsLicense(childId)) await license.UpdateLicenseDataIntegrityBasedOnCI(childId);
        if (parentId != Guid.Empty && await IsLicense(parentId)) await license.UpdateLicenseDataIntegrityBasedOnCI(parentId);
    }

    /// <summary>
    /// Tries the permit as requested first, then reversed. For example, with parent type A, child
    /// type B and a permit only for B→A, the result has the child id as parent and the parent id as
    /// child.
    /// </summary>
    private async Task<NormalizedRelation?> NormalizeRelationAsync(Guid parentId, Guid childId, Guid relationTypeId)
    {
        var parentType = await _context.ConfigurationItemRepository.GetConfigurationItemTypeId(parentId);
        var childType = await _context.ConfigurationItemRepository.GetConfigurationItemTypeId(childId);

        bool directAllowed = await _context.CIRelationPermitRepository.ExistsCIRelationPermit(parentType, childType, relationTypeId);
        bool reverseAllowed = await _context.CIRelationPermitRepository.ExistsCIRelationPermit(childType, parentType, relationTypeId);

        if (!directAllowed && !reverseAllowed) return null;

        // If only reverse is allowed, flip the parent/child Ids and types
        return directAllowed
            ? new NormalizedRelation(parentId, childId, parentType, childType)
            : new NormalizedRelation(childId, parentId, childType, parentType);
    }

    /// <summary>
    /// Keeps the oriented ids together with their item types, so later steps never need to re-check
    /// which way the permit applied.
    /// </summary>
    private record NormalizedRelation(Guid ParentId, Guid ChildId, Guid ParentTypeId, Guid ChildTypeId);

    #endregion
}
