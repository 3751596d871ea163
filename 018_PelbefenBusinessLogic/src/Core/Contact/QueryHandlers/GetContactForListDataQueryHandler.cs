using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Core.Contact.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using AttributeValueHintsDto = Pelbefen.Web.DTO.Core.AttributeValues.AttributeValueHintsDto;
using Pelbefen.Domain.Entities.AccessLevels.Levels;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    /// <summary>
    /// Handles retrieval queries for the contact list.
    /// </summary>
    public class GetContactForListDataQueryHandler : GetListQueryHandler<GetContactForListDataQuery, Domain.Entities.Core.Contact>
    {
        /// <summary>
        /// Gives the contact access levels used to filter the list.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        /// <summary>
        /// Stored but not read by Handle.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetContactForListDataQueryHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public GetContactForListDataQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService, DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Gets the read-only repository interface for entity retrieval.
        /// </summary>
        /// <returns>The repository interface.</returns>
        protected override IReadDAORepository<Domain.Entities.Core.Contact> GetReadDAORepository()
        {
            return _context.ContactRepository;
        }

        /// <summary>
        /// Handles a request for retrieving a list of contacts, restricted to the user's data access levels.
        /// </summary>
        /// <param name="request">The request containing query parameters for the list.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the list of contacts.</returns>
        public override async Task<ICommandResult> Handle(GetContactForListDataQuery request, CancellationToken cancellationToken)
        {
            // Levels are fetched before the query so the repository returns only contacts the user
            // may see.
            var levels = await conditionalGroupService.GetContactDataAccessLevel();
            // The list is filtered at query time rather than after, so paging counts only include
            // visible contacts.
            var result = await _context.ContactRepository.GetAllForListAsync(request, levels);
            return new CommandResult(result);
        }
    }
}
