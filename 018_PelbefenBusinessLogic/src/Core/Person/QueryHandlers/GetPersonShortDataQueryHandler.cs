/*
 * Returns a condensed PersonShortDataDto for one person. The overridden Handle skips the generic
 * lookup of GetQueryHandler, calls the repository's dedicated method with request.PersonId and
 * wraps the result in a DataAccessResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;

// Revised: 2025-11-27_01 - Added GetPersonShortDataQueryHandler for retrieving a person's short data.

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Handler to retrieve a person's short data.
    /// </summary>
    public class GetPersonShortDataQueryHandler : GetQueryHandler<GetPersonShortDataQuery, Pelbefen.Domain.Entities.Users.Person>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonShortDataQueryHandler"/> class
        /// </summary>
        /// <param name="context">Database context</param>
        /// <param name="mapper">Mapper for object mapping</param>
        public GetPersonShortDataQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Domain.Entities.Users.Person> GetReadDAORepository()
        {
            // The base get handler reads from this repository, while Handle uses a dedicated
            // short-data method on the same repository.
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonShortDataQuery request, CancellationToken cancellationToken)
        {
            // Whatever GetPersonShortData returns is wrapped as is, so an absent person is passed
            // through in whatever form the repository gives.
            return new CommandResult(new DataAccessResult<PersonShortDataDto>(await _context.PersonDAORepository.GetPersonShortData(request.PersonId)));
        }
    }
}
