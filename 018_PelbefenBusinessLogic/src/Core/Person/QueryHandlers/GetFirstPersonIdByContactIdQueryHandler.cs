/*
 * Resolves a contact to the first of the person ids the repository returns for it, giving a bare
 * Guid? rather than a command result.
 */
using AutoMapper;
using MediatR;
using Microsoft.AspNetCore.Http;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Unlike the handlers that return ICommandResult, this one has no status or error path, so
    /// callers receive only the id.
    /// </summary>
    public class GetFirstPersonIdByContactIdQueryHandler : IRequestHandler<GetFirstPersonIdByContactIdQuery, Guid?>
    {
        private readonly DAOContext context;
        private readonly IMapper mapper;

        public GetFirstPersonIdByContactIdQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        public async Task<Guid?> Handle(GetFirstPersonIdByContactIdQuery request, CancellationToken cancellationToken)
        {
            // Which id counts as first depends on the order in which the repository returns them.
            List<Guid> personIds = await context.PersonDAORepository.GetAllPersonIdsByContact(request.ContactId);
            // No matching person gives null, not Guid.Empty.
            return personIds.Count > 0 ? personIds[0] : (Guid?)null;
        }
    }
}
