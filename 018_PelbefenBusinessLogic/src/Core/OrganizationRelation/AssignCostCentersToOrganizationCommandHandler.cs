/*
 * Adds cost-center links to one organization in a single batch. Each requested cost-center id is
 * checked against the relation repository. Ids without a link are collected, and ids already
 * linked add an error entry keyed by that id. The collected ids become new OrganizationRelation
 * rows, queued through the repository returned by GetCRUDDAORepository, and one CommitAsync saves
 * them together.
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

    public class AssignCostCentersToOrganizationCommandHandler : CreateCommandHandler<AssignCostCentersToOrganizationCommand, OrganizationRelation>
    {
        public AssignCostCentersToOrganizationCommandHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override ICRUDDAORepository<OrganizationRelation> GetCRUDDAORepository()
        {
            return this._context.OrganizationRelationRepository;
        }

        public override async System.Threading.Tasks.Task<ICommandResult> Handle(AssignCostCentersToOrganizationCommand request, CancellationToken cancellationToken)
        {
            // The result holds the organization id and gathers one error per already-linked cost
            // center. A request can partly succeed: with ids A and B where A is already linked, B
            // is added and A is reported.
            CommandResult result = new CommandResult(request.OrganizationId);

            var idsToAdd = new List<Guid>();

            foreach (var id in request.CostCenterIds)
            {
                if (!this._context.OrganizationRelationRepository.ExistsOrganizationCostCenterRelation(request.OrganizationId, id))
                {
                    idsToAdd.Add(id);
                }
                else
                {
                    // The cost center is loaded only to show its Number in the message. If no
                    // record comes back, ?. yields null and the number prints blank.
                    var costCenter = (await _context.CostCenterRepository.GetAsync(id)).Data.FirstOrDefault();
                    result.AddErrorMessage(id.ToString(), $@"Cost Center {costCenter?.Number} has already been assigned to this organization!");
                }
            }

            foreach (var id in idsToAdd)
            {
                // Each row gets a fresh Guid, the context's DralaDexId and the local time from
                // DateTime.Now.
                OrganizationRelation orgRel = new OrganizationRelation { Id = Guid.NewGuid(), OrganizationId = request.OrganizationId, CostCenterId = id, DralaDexId = this._context.DralaDexId, CreatedDate=DateTime.Now};

                await this.GetCRUDDAORepository().AddAsync(orgRel);
            }

            // This runs even when nothing was queued, for example when every id was already
            // linked.
            await this._context.CommitAsync();

            return result;
        }
    }
}
