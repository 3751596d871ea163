/*
 * Removes the link between an organization and an SLA contract, using the same find,
 * delete-or-report steps as the cost-center removal handler. The relation is found by the
 * organization and contract ids and deleted by its own Id. A missing link yields an error keyed by
 * the organization id instead of an exception. CommitAsync runs on both paths.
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

    public class RemoveAssignmentSLAContractToOrganizationCommandHandler : DeleteCommandHandler<RemoveAssignmentSLAContractToOrganizationCommand, OrganizationRelation>
    {
        public RemoveAssignmentSLAContractToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<OrganizationRelation> GetCRUDDAORepository()
        {
            return this._context.OrganizationRelationRepository;
        }

        public override async System.Threading.Tasks.Task<ICommandResult> Handle(RemoveAssignmentSLAContractToOrganizationCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult(request.OrganizationId);
            
            // Only the first matching relation is taken, so one call deletes at most one row.
            var existingAssignment = (await _context.OrganizationRelationRepository.GetOrganizationSLAContractRelation(request.OrganizationId, request.SLAContractId)).Data.FirstOrDefault();

            if (existingAssignment != null)
            {
                await this.GetCRUDDAORepository().RemoveAsync(existingAssignment.Id);
            }
            else
            {
                // The contract's display name comes from the document repository, with the SLA
                // contract id used as the document id. A missing document leaves the name blank in
                // the message.
                var slaContact = (await _context.DocumentRepository.GetAsync(request.SLAContractId)).Data.FirstOrDefault();
                result.AddErrorMessage(request.OrganizationId.ToString(), $@"Relationship between this organization and SLA contarct {slaContact?.Name} does not exist anymore!");
            }

            // This commit runs regardless of branch, and any error travels back inside the
            // returned result.
            await _context.CommitAsync();

            return result;
        }
    }
}
