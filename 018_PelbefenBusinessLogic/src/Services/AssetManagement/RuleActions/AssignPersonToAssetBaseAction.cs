/*
 * Shared body of the person-to-asset assignment rule actions. Subclasses supply only PersonId and
 * AssigneeType. DoActionAsync reads them and collects the person's first organizational structure,
 * location structure, location and cost center through the person repository. It then hands the
 * resulting command to AssetManagementService.AssignPersonToAsset. The service provider given to
 * the constructor is kept to build that service and to create the logger.
 */
using System;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.CMDB.Asset.Commands;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{

    public abstract class AssignPersonToAssetBaseAction : AssetAction, IRuleAction
    {
        private readonly IServiceProvider serviceProvider;
        private readonly ILogger logger;
        protected abstract Guid? PersonId { get; }
        protected abstract AssestAssigneePersonType AssigneeType { get; }

        public bool IsQueuable { get; set; }

        protected AssignPersonToAssetBaseAction(Guid assetId, DAOContext context, IServiceProvider serviceProvider) : base(assetId, context)
        {
            this.serviceProvider = serviceProvider;
            // The logger is created for the concrete subclass type, not for this base type; if no
            // ILoggerFactory is registered it stays null, which is why its use below goes through
            // ?.
            logger = serviceProvider.GetService<ILoggerFactory>()?.CreateLogger(GetType());
        }

        public Task AddToQueueAsync()
        {
            throw new NotImplementedException();
        }

        public async Task DoActionAsync()
        {
            // A missing person id makes the action a silent no-op: nothing is looked up and
            // nothing is assigned.
            if(PersonId == null) 
            { 
                return; 
            }
            var personId = PersonId.Value;

            // The four person lookups are awaited one after another, in the order written, and all
            // finish before the assignment service is called.
            var updCommand = new AssignPersonToAssetCommand
            {
                Id = assetId,
                PersonId = personId,
                Type = AssigneeType,
                OrganizationalStructureId = await context.PersonDAORepository.GetFirstOrganizationalStructureId(personId),
                LocationStructureId = await context.PersonDAORepository.GetFirstLocationStructureId(personId),
                Location = await context.PersonDAORepository.GetFirstPersonLocation(personId),
                CostCenter = await context.PersonDAORepository.GetFirstPersonCostCenter(personId),
            };
            
            try
            {
                await new AssetManagementService(context, serviceProvider).AssignPersonToAsset(updCommand);
            }
            catch (Exception ex)
            {
                // Assignment failures are logged by message only and then swallowed, so the task
                // returned by DoActionAsync completes normally even when nothing was assigned.
                logger?.LogError(ex.Message);
            }
        }
    }

}
