/*
 * Returns the first location text the repository reports for a person, as a plain string rather
 * than a CommandResult.
 */
using MediatR;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Utilities;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonLocationQueryHandler : IRequestHandler<GetPersonLocationQuery, string>
    {
        private readonly DAOContext context;

        public GetPersonLocationQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        public async Task<string> Handle(GetPersonLocationQuery request, CancellationToken cancellationToken)
        {
            // A null from the repository becomes an empty string, so callers always receive a
            // string.
            return await context.PersonDAORepository.GetFirstPersonLocation(request.PersonId) ?? "";
        }
    }
}
