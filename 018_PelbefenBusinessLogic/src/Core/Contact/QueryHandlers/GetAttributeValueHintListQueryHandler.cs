using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Core.AttributeValues.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;
using AttributeValueHintsDto = Pelbefen.Web.DTO.Core.AttributeValues.AttributeValueHintsDto;

namespace Pelbefen.BusinessLogic.Core.Contact.QueryHandlers
{
    /// <summary>
    /// Resolves the business object type from the attribute definition, then returns text hints for
    /// that attribute.
    /// </summary>
    public class GetAttributeValueHintListQueryHandler : IRequestHandler<GetAttributeValueHintListQuery, ICommandResult>
    {
        private readonly DAOContext context;
        /// <summary>
        /// Stored but not read by Handle.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly DataPermissionService dataPermissionService;

        public GetAttributeValueHintListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService, DataPermissionService dataPermissionService)
        {
            this.context = context;
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Handles the request to retrieve attribute value hints.
        /// Retrieves the attribute definition to determine the business object type, then loads the hints for it.
        /// </summary>
        /// <param name="request">The request containing the attribute and the query parameters.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with an attribute value hints.</returns>
        public async Task<ICommandResult> Handle(GetAttributeValueHintListQuery request, CancellationToken cancellationToken)
        {
            var attribute = await context.AttributeDefinitionDAORepository.GetAsync(request.AttributeId);
            // Takes the first entry, so this assumes the attribute id exists; an empty result
            // throws here.
            var attributeDefinition = attribute.Data[0];
            // The type comes from the stored definition and replaces any BusinessObjectType the
            // caller sent.
            request.BusinessObjectType = (Shared.Common.BusinessObjectType)attributeDefinition.BusinessObject;
            var hints = await context.AttributeValueRepository.GetAllHintsAsync(request);
            var hintsDto = new AttributeValueHintsDto();
            // Only TextHints is filled in.
            hintsDto.TextHints.AddRange(hints);

            return new CommandResult(new DataAccessResult<AttributeValueHintsDto>(hintsDto));
        }
    }
}
