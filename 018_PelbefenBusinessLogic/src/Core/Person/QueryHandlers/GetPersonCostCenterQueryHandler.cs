/*
 * Returns the first cost center the repository reports for a person as a plain string. An empty
 * string replaces a missing value, so callers never receive null.
 */
using AutoMapper;
using MediatR;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Core.Person;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    public class GetPersonCostCenterQueryHandler : IRequestHandler<GetPersonCostCenterQuery, string>
    {
        private readonly DAOContext context;
        public GetPersonCostCenterQueryHandler(DAOContext context)
        {
            this.context = context;
        }

        /// <summary>
        /// The value is returned directly rather than wrapped in a command result.
        /// </summary>
        public async Task<string> Handle(GetPersonCostCenterQuery request, CancellationToken cancellationToken)
        {
            var costCenter = await context.PersonDAORepository.GetFirstPersonCostCenter(request.PersonId);
            return costCenter ?? "";
        }
    }
}
