using AutoMapper;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition;
using Pelbefen.Web.DTO.CMDB.AttributeDefinition.Queries;
using Pelbefen.DataAccess.Core.Helpers;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Services.CMDB.ConfigurationItems;
using Pelbefen.Utilities;
using Pelbefen.DataAccess.Entities.Migrations;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.AttributeDefinitions.QueryHandlers
{
    /// <summary>
    /// Handles queries to retrieve attribute definitions based on object type and business object criteria.
    /// </summary>
    /// <remarks>This query handler processes requests for attribute definitions, ensuring that the response
    /// reflects the attributes applicable to the specified business object and attribute data types. It is typically used in scenarios
    /// where dynamic attribute retrieval is required for configuration item management or data modeling in the CMDB
    /// module.</remarks>
    public class GetAttributeDefinitionForTypeAndBusinessObjectQueryHandler : GetListQueryHandler<GetAttributeDefinitionForTypeAndBusinessObjectQuery, Domain.Entities.CMDB.Attributes.AttributeDefinition>
    {
        public GetAttributeDefinitionForTypeAndBusinessObjectQueryHandler(DAOContext context, IMapper mapper)
            : base(context, mapper)
        {
        }
        protected override IReadDAORepository<Domain.Entities.CMDB.Attributes.AttributeDefinition> GetReadDAORepository()
        {
            return _context.AttributeDefinitionDAORepository;
        }
        
        /// <summary>
        /// Filters definitions by business object and by the requested attribute data types, with
        /// paging and includes from the request.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetAttributeDefinitionForTypeAndBusinessObjectQuery request, CancellationToken cancellationToken)
        {

            // The label's translation entries are added to the includes, so LabelTranslated can be
            // filled below.
            request.AddWith("Label.Entries");
            var dataAccessResult = new DataAccessResult<Domain.Entities.CMDB.Attributes.AttributeDefinition>();
            {
                // The request is also passed in, so its include list, including Label.Entries,
                // reaches the repository.
                dataAccessResult = await _context.AttributeDefinitionDAORepository.GetForTypeAndBusinessObjectAsync(
                    request.BusinessObject, request.AttributeDataTypes, request);
            }
            return new CommandResult(dataAccessResult.Convert(x => {
                var dto = this.mapper.Map<AttributeDefinitionDto>(x);
                // The label is read from the entity; a missing label leaves LabelTranslated null.
                dto.LabelTranslated = x.Label?.GetText(_context.UserLanguage);
                return dto;
            }));
        }
    }
}
