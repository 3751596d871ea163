/*
 * Returns the priority matrix after making sure it has an entry for every impact and urgency pair.
 * It loads all urgencies, impacts and existing matrix entries and adds a new entry for each
 * missing pair. It then commits and lets the base list handler run the actual query. Reading the
 * list therefore writes to the database whenever an impact or urgency has no entries yet.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.IssuePriorityMatrix.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.IssuePriorityMatrix.QueryHandlers
{
    public class GetIssuePriorityMatrixListQueryHandler : GetListQueryHandler<GetIssuePriorityMatrixListQuery, Domain.Entities.HelpDesk.IssuePriorityMatrix>
    {
        public GetIssuePriorityMatrixListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.HelpDesk.IssuePriorityMatrix> GetReadDAORepository()
        {
            return _context.IssuePriorityMatrixRepository;
        }

        public override async Task<ICommandResult> Handle(GetIssuePriorityMatrixListQuery request, CancellationToken cancellationToken)
        {
            var urgencies = (await _context.IssueUrgencyRepository.GetAllAsync()).Data;
            var impacts = (await _context.IssueImpactRepository.GetAllAsync()).Data;
            var elements = (await _context.IssuePriorityMatrixRepository.GetAllAsync()).Data;

            foreach (var impact in impacts)
            {
                foreach (var urgency in urgencies)
                {
                    // Example: with 3 impacts and 4 urgencies the grid has 12 cells; if 10 entries
                    // exist, the 2 missing pairs are added here. Each pair is visited once, so
                    // none is added twice in one call.
                    if (elements.FirstOrDefault(x => x.IssueImpactId == impact.Id && x.IssueUrgencyId == urgency.Id) == null)
                    {
                        // New entries get only the impact and urgency Ids from the constructor
                        // plus a new Id and the context's DralaDexId; IssuePriorityId is not set
                        // here.
                        var newEl = new Domain.Entities.HelpDesk.IssuePriorityMatrix(impact.Id, urgency.Id)
                        {
                            Id = Guid.NewGuid(),
                            DralaDexId = _context.DralaDexId
                        };
                        await _context.IssuePriorityMatrixRepository.AddAsync(newEl);
                    }
                }
            }

            // The commit runs even when nothing was added, and it comes before the base query
            // reads the entries back.
            await _context.CommitAsync();
            return await base.Handle(request, cancellationToken);
        }
    }
}
