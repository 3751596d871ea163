using System;
using System.Threading.Tasks;
using MediatR;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.DataAccess.Core.Helpers;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.QueryHandlers
{
    /// <summary>
    /// Handles the retrieval of a system attribute definition based on the specified system code.
    /// </summary>
    /// <remarks>This query handler processes requests to obtain a system attribute definition, returning the result via
    /// the MediatR pipeline. All query processing is performed asynchronously.</remarks>
    public class GetAttributeBySystemCodeQueryHandler :
         IRequestHandler<GetAttributeBySystemCodeQuery, ICommandResult>
    {
        readonly DAOContext context;
        readonly IMapper mapper;

        public GetAttributeBySystemCodeQueryHandler(DAOContext context, IMapper mapper)
        {
            this.context = context;
            this.mapper = mapper;
        }

        /// <summary>
        /// Not based on the shared list handlers: it returns exactly one definition, wrapped in a
        /// DataAccessResult.
        /// </summary>
        public async Task<ICommandResult> Handle(GetAttributeBySystemCodeQuery request, CancellationToken cancellationToken)
        {
            var dataAccessResult = await context.AttributeDefinitionDAORepository.GetSystemAttributeBySystemCode(request.SystemCode);

            var dto = this.mapper.Map<AttributeDefinitionDto>(dataAccessResult);
            // GetTextOrDefault falls back to an empty string when there is no text for the user's
            // language.
            dto.LabelTranslated = dto.Label.GetTextOrDefault(context.UserLanguage, string.Empty);
            // The single DTO is wrapped so callers get the same result shape as list queries.
            return new CommandResult(new DataAccessResult<AttributeDefinitionDto>(dto));
        }
    }
}
