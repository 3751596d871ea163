/*
 * Removes the link between an organization and a cost center. The relation is looked up by the
 * pair of ids. When it is found, it is deleted by its own Id through the repository from
 * GetCRUDDAORepository. Otherwise an error naming the cost center is recorded. CommitAsync follows
 * on both paths, and the result always carries the organization id.
 */
namespace Pelbefen.BusinessLogic.Core.OrganizationRelation
{
    using AutoMapper;
    using Pelbefen.BusinessLogic.Common.Commands;
    using Pelbefen.BusinessLogic.Common.Handlers;
    using Pelbefen.DataAccess.Core.Context;
    using Pelbefen.DataAccess.Core.Repositories.Common;
    using Pelbefen.Domain.Entities.Organizations;
    using Pelbefen.Web.DTO.Common.Commands;
    using Pelbefen.Web.DTO.Core.OrganizationRelation.Commands;

    public class RemoveAssignmentCostCenterToOrganizationCommandHandler : DeleteCommandHandler<RemoveAssignmentCostCenterToOrganizationCommand, OrganizationRelation>
    {
        public RemoveAssignmentCostCenterToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<OrganizationRelation> GetCRUDDAORepository()
        {
            return this._context.OrganizationRelationRepository;
        }

        public override async System.Threading.Tasks.Task<ICommandResult> Handle(RemoveAssignmentCostCenterToOrganizationCommand request, CancellationToken cancellationToken)
        {

            CommandResult result = new CommandResult(request.OrganizationId);
            
            // FirstOrDefault takes the first match only, so one call deletes at most one relation
            // row.
            var existingAssignment = (await _context.OrganizationRelationRepository.GetOrganizationCostCenterRelation(request.OrganizationId, request.CostCenterId)).Data.FirstOrDefault();

            if (existingAssignment != null)
            {
                await this.GetCRUDDAORepository().RemoveAsync(existingAssignment.Id);
            }
            else
            {
                // This branch runs when the link no longer exists. The cost center is read only
                // for its Number, which prints blank if the record itself is missing.
                var costCenter = (await _context.CostCenterRepository.GetAsync(request.CostCenterId)).Data.FirstOrDefault();
                // The error is keyed by the organization id, whereas the assign handler keys
                // errors by the cost-center id.
                result.AddErrorMessage(request.OrganizationId.ToString(), $@"Relationship between this organization and CC {costCenter?.Number} does not exist anymore!");
            }

            // This is called on both branches, including the one that queued no removal.
            await _context.CommitAsync();

            return result;
        }
    }
}
