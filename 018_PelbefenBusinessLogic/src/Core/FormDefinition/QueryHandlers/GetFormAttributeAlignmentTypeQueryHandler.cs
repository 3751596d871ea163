/*
 * Returns a form definition's attribute alignment type as a plain integer. The value is read
 * straight from FormDefinitionRepository using the query's Id.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Web.DTO.Core.FormDefinition.Queries;
using System.Threading;

namespace Pelbefen.BusinessLogic.Core.FormDefinition.QueryHandlers
{
    public class GetFormAttributeAlignmentTypeQueryHandler : GetQueryHandler<GetFormAttributeAlignmentTypeQuery, Domain.Entities.Forms.FormDefinition>
    {
        public GetFormAttributeAlignmentTypeQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        public override async Task<ICommandResult> Handle(GetFormAttributeAlignmentTypeQuery request, CancellationToken cancellationToken)
        {
            // The status is set to OK up front and never changed. The single value the repository
            // returns for the id is wrapped in a one-element List<int> as Data.
            var result = new CommandResult(Utilities.ResultStatus.OK);
            result.Data = new List<int>()
            {
                await _context.FormDefinitionRepository.GetFormAttributeAlignmentTypeAsync(request.Id)
            };
            return result;
        }
    }
}
