using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.DataAccess.Core.Helpers;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.QueryHandlers
{
    /// <summary>
    /// Handles the query to retrieve all user-defined attributes in the CMDB module.
    /// </summary>
    /// <remarks>This handler processes requests for user-defined attributes and returns them with their labels
    /// translated into the user's language. It is typically used in scenarios where selection of all
    /// available user-defined attributes is required, such as populating dropdowns or other configuration UIs.</remarks>
    public class GetAllUserDefinedAttributeDefinitionQueryHandler : GetListQueryHandler<GetAllUserDefinedAttributeDefinitionQuery, Domain.Entities.CMDB.Attributes.AttributeDefinition>
    {
        public GetAllUserDefinedAttributeDefinitionQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.CMDB.Attributes.AttributeDefinition> GetReadDAORepository()
        {
            return _context.AttributeDefinitionDAORepository;
        }
        /// <summary>
        /// Returns only user-defined attribute definitions, each with its label in the user's
        /// language.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetAllUserDefinedAttributeDefinitionQuery request, CancellationToken cancellationToken)
        {
            // The label's translation entries must be loaded, or GetText below has no text to
            // choose from.
            request.AddWith("Label.Entries");
            var dataAccessResult = new DataAccessResult<Domain.Entities.CMDB.Attributes.AttributeDefinition>();
            
                dataAccessResult = await _context.AttributeDefinitionDAORepository.GetAllUserDefinedAsync(request);
        
                return new CommandResult(dataAccessResult.Convert(x => {
                var dto = this.mapper.Map<AttributeDefinitionDto>(x);
                // The label is read from the entity, not the DTO; a missing label gives null.
                dto.LabelTranslated = x.Label?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
