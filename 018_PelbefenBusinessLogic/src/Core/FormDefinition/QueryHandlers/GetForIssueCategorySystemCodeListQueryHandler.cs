/*
 * Lists the form definitions of an issue category given by its system code. The code is first
 * resolved to a category id through IssueCategoryRepository, and only then are the form
 * definitions for that id read.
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
    public class GetForIssueCategorySystemCodeListQueryHandler : GetListQueryHandler<GetForIssueCategorySystemCodeListQuery,
        Domain.Entities.Forms.FormDefinition>
    {
        public GetForIssueCategorySystemCodeListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.Forms.FormDefinition> GetReadDAORepository()
        {
            return _context.FormDefinitionRepository;
        }
        public override async Task<ICommandResult> Handle(GetForIssueCategorySystemCodeListQuery request, CancellationToken cancellationToken)
        {
            var categoryId = await _context.IssueCategoryRepository.GetCategoryIdByCode(request.IssueCategorySystemCode);
            // An unknown system code yields a null id. That ends the request with NotFound before
            // any form definition is read. The code is passed to the repository exactly as the
            // request holds it.
            if (categoryId == null)
                return new CommandResult(Utilities.ResultStatus.NotFound);
            var result = await _context.FormDefinitionRepository.GetAllForCategory(categoryId.Value);
            return new CommandResult(result);
        }
    }
}
