/*
 * Adds SLA-contract links to one organization with the same two-pass shape as the cost-center
 * handler. Ids already linked are filtered out. The remaining ids become OrganizationRelation rows
 * with SLAContractId set, and a single CommitAsync saves the batch.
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

    public class AssignSLAContractsToOrganizationCommandHandler : CreateCommandHandler<AssignSLAContractsToOrganizationCommand, OrganizationRelation>
    {
        public AssignSLAContractsToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<OrganizationRelation> GetCRUDDAORepository()
        {
            return this._context.OrganizationRelationRepository;
        }

        public override async System.Threading.Tasks.Task<ICommandResult> Handle(AssignSLAContractsToOrganizationCommand request, CancellationToken cancellationToken)
        {
            CommandResult result = new CommandResult(request.OrganizationId);

            var idsToAdd = new List<Guid>();

            foreach (var id in request.SLAContractIds)
            {
                // An id that is already linked is skipped silently. This method never calls
                // AddErrorMessage, so the returned result carries no error entries from here.
                if (!this._context.OrganizationRelationRepository.ExistsOrganizationSLAContractRelation(request.OrganizationId, id))
                {
                    idsToAdd.Add(id);
                }
            }

            foreach (var id in idsToAdd)
            {
                // The row has the same shape as a cost-center link, except that SLAContractId is
                // filled instead of CostCenterId. Id is a new Guid and CreatedDate is local time.
                OrganizationRelation orgRel = new OrganizationRelation { Id = Guid.NewGuid(), OrganizationId = request.OrganizationId, SLAContractId = id, DralaDexId = this._context.DralaDexId, CreatedDate = DateTime.Now };

                await this.GetCRUDDAORepository().AddAsync(orgRel);
            }

            // One commit covers every queued row. With ids {A, B} and A already linked, only B's
            // row is saved.
            await this._context.CommitAsync();

            return result;
        }
    }
}
