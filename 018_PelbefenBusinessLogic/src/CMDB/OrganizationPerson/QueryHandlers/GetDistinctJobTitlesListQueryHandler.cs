/*
 * Answers the job titles query by returning whatever the organization person repository's
 * GetDistinctJobTitlesAsync produces, wrapped in a CommandResult. The base list handling and the
 * read repository it would use are bypassed entirely.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.OrganizationPerson.Queries;
using Pelbefen.BusinessLogic.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.OrganizationPerson.QueryHandlers
{
    /// <summary>
    /// Obsługuje zapytanie pobrania unikalnych nazw stanowisk (JobTitle) z OrganizationPerson.
    /// </summary>
    public class GetDistinctJobTitlesListQueryHandler : GetListQueryHandler<GetDistinctJobTitlesListQuery, Pelbefen.Domain.Entities.Organizations.OrganizationPerson>, IRequestHandler<GetDistinctJobTitlesListQuery, ICommandResult>
    {
        public GetDistinctJobTitlesListQueryHandler(
            DAOContext context,
            IMapper mapper)
            : base(context, mapper)
        {
        }

        /// <summary>
        /// This is supplied to satisfy the base class, but Handle below calls the repository
        /// directly instead of going through it.
        /// </summary>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.OrganizationPerson> GetReadDAORepository()
        {
            return _context.OrganizationPersonRepository;
        }

        public override async Task<ICommandResult> Handle(GetDistinctJobTitlesListQuery request, CancellationToken cancellationToken)
        {
            // Nothing from the request or the cancellation token is passed to this call, so the
            // query's contents have no effect on the result.
            var data = await _context.OrganizationPersonRepository.GetDistinctJobTitlesAsync();
            return new CommandResult(data);
        }
    }
}
