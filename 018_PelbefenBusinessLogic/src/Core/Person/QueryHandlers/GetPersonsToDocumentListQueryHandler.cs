/*
 * Lists persons either linked to a document or not linked to it, under the calling user's person
 * data access level. Handle first gets that level from UserConditionalGroupService. It then uses
 * request.IsRelated to choose between two repository queries, each given the request, the document
 * id and the level.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Users;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Person.Queries;

namespace Pelbefen.BusinessLogic.Core.Person.QueryHandlers
{
    /// <summary>
    /// Get Persons To Document List Query Handler
    /// </summary>
    /// <seealso cref="Pelbefen.BusinessLogic.Common.Handlers.GetListQueryHandler{Pelbefen.Web.DTO.Core.Person.Queries.GetPersonsToDocumentListQuery,
    /// Pelbefen.Domain.Entities.Users.Person}" />
    public class GetPersonsToDocumentListQueryHandler : GetListQueryHandler<GetPersonsToDocumentListQuery, Pelbefen.Domain.Entities.Users.Person>
    {
        /// <summary>
        /// Supplies the caller's person data access level and is set once in the constructor.
        /// </summary>
        private UserConditionalGroupService conditionalService;

        /// <inheritdoc />
        public GetPersonsToDocumentListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalService)
            : base(context, mapper)
        {
            this.conditionalService = conditionalService;
        }

        /// <inheritdoc />
        protected override DataAccess.Core.Repositories.Common.IReadDAORepository<Pelbefen.Domain.Entities.Users.Person> GetReadDAORepository()
        {
            // The base list handler reads from this repository, while Handle calls the
            // document-specific methods on it.
            return _context.PersonDAORepository;
        }

        /// <inheritdoc />
        public override async Task<ICommandResult> Handle(GetPersonsToDocumentListQuery request, CancellationToken cancellationToken)
        {
            // Revised: 2025-11-06_01 - Retrieve the current user's person data access levels
            var personDataAccessLevel = await conditionalService.GetPersonDataAccessLevel(false);

            // Revised: 2025-11-06_01 - Pass person data access levels to repository method
            if (request.IsRelated)
            {
                // Argument order here is request, then DocumentId, which is the reverse of the
                // organization list handler. Keep it when changing either call.
                return new CommandResult(await _context.PersonDAORepository.GetAllRelatedToDocument(request, request.DocumentId, personDataAccessLevel));
            }
            else
            {
                // When IsRelated is false, the query returns the persons not tied to DocumentId,
                // under the same access level as the related branch.
                return new CommandResult(await _context.PersonDAORepository.GetAllNotRelatedToDocument(request, request.DocumentId, personDataAccessLevel));
            }
        }
    }
}
