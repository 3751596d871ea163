/*
 * Returns protocol entries for a set of persons as PersonProtocolDto rows. The overridden Handle
 * skips the generic list logic of GetListQueryHandler. It passes request.PersonIds and request.Top
 * straight to the repository and wraps the result in a DataAccessResult.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.CMDB.Protocol;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

// Revised: 2025-12-03_01 - Fixed GetPersonProtocolListQueryHandler to use correct query name

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Handler for retrieving person protocol list
    /// </summary>
    public class GetPersonProtocolListQueryHandler : GetListQueryHandler<GetPersonProtocolListQuery, Pelbefen.Domain.Entities.Users.Person>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetPersonProtocolListQueryHandler" /> class
        /// </summary>
        /// <param name="context">The context</param>
        /// <param name="mapper">The mapper</param>
        public GetPersonProtocolListQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Pelbefen.Domain.Entities.Users.Person> GetReadDAORepository()
        {
            // The base list handler reads from this repository, and Handle calls the same
            // repository directly.
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonProtocolListQuery request, CancellationToken cancellationToken)
        {
            // Top is passed through unchanged, so any row limit depends on how
            // GetPersonProtocolList treats it.
            return new CommandResult(new DataAccessResult<PersonProtocolDto>(await _context.PersonDAORepository.GetPersonProtocolList(request.PersonIds, request.Top)));
        }
    }
}
