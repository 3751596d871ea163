/*
 * Deletes a CI relation and then runs follow-up work that depends on the removed link. Unknown IDs
 * are rejected first. The child and parent CI IDs are captured before removal, and the relation is
 * removed under the calling user's identity. After that, inherited access permissions are
 * re-evaluated when a configuration flag allows it, and license data integrity is refreshed for
 * whichever end of the relation is a license CI.
 */
using System;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.CMDB;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.CMDB.CIRelation.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Microsoft.Extensions.DependencyInjection;

namespace Pelbefen.BusinessLogic.CMDB.CIRelation.CommandHandlers;

internal class DeleteCIRelationCommandHandler(
	DAOContext context,
	IMapper mapper,
	IServiceProvider serviceProvider) :
	DeleteCommandHandler<DeleteCIRelationCommand, Domain.Entities.CMDB.Relations.CIRelation>(context, mapper, serviceProvider)
{
	/// <summary>
	/// Resolved once per handler instance; it supplies the user and identity IDs passed to
	/// RemoveAsync.
	/// </summary>
	private readonly ICallingUserService callingUserService = serviceProvider.GetService<ICallingUserService>();

	protected override ICRUDDAORepository<Domain.Entities.CMDB.Relations.CIRelation> GetCRUDDAORepository() =>
		_context.CIRelationRepository;

	public override async Task<ICommandResult> Handle(DeleteCIRelationCommand request, CancellationToken cancellationToken)
	{
		// Unknown IDs stop here with NotFound, before any lookup or removal runs.
		if (!await this._context.CIRelationRepository.Exists(request.Id))
		{
			return new CommandResult(Utilities.ResultStatus.NotFound, $"Relation with ID {request.Id} does not exist!");
		}
		// Both end IDs are read before RemoveAsync so the license checks further down still know
		// which CIs the relation connected.
		Guid? childCIId = await this._context.CIRelationRepository.GetChildCIId(request.Id);
		Guid? parentCIId = await this._context.CIRelationRepository.GetParentCIId(request.Id);


        await this._context.CIRelationRepository.RemoveAsync(request.Id, this.callingUserService.UserId, this.callingUserService.IdentityId);

        // Inheritance re-evaluation is gated by a configuration flag; when it is off, the relation
        // type and parent CI are not looked up at all.
        bool inherite = await this._context.Configuration.GetBoolValue(ConfigurationKey.InheritingAccessPermissionRelationsForPersonFromUserGroupsEnabled);
        if (inherite)
		{
			Guid relationTypeId = await _context.CIRelationRepository.GetCIRelationTypeId(request.Id);
			Guid relationParentCIId = await _context.CIRelationRepository.GetParentCIId(request.Id);
			Guid ciParentCITypeId = await _context.ConfigurationItemRepository.GetConfigurationItemTypeId(relationParentCIId);
            // The attribute service is scoped to CMDB CIRelation attributes and handed to the
            // inheritance service, which receives the parent CI, its type and the relation type.
            AttributeService attributeService = new AttributeService(_context, MHModule.CMDB, BusinessObjectType.CIRelation);
            AccessPermissionCIRelationInheriteService service = new AccessPermissionCIRelationInheriteService(_context, serviceProvider, attributeService);
            await service.InheriteIfRequired(relationParentCIId, ciParentCITypeId, relationTypeId);
        }


        // Each end is checked on its own, so when both are licenses, both get an integrity update,
        // the child before the parent.
        if (await _context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(childCIId.Value) == SystemAssetCITypeCode.License)
		{
			await new InventoryLicensesService(_context, serviceProvider).UpdateLicenseDataIntegrityBasedOnCI(childCIId.Value);
		}
		if (await _context.ConfigurationItemRepository.GetConfigurationItemTypeSystemCode(parentCIId.Value) == SystemAssetCITypeCode.License)
		{
			await new InventoryLicensesService(_context, serviceProvider).UpdateLicenseDataIntegrityBasedOnCI(parentCIId.Value);
		}

		return new CommandResult(request.Id);
	}
}
