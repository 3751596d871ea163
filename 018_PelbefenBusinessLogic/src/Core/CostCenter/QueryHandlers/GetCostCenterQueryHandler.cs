/*
 * Loads cost centers by id and fills the display text of their attribute values from dictionary
 * definitions and select lists, optionally adding file attachments. The FileAttachments include is
 * taken out of the request before the repository query and filled afterwards by a separate lookup
 * for each cost center. Dictionary definitions and their values are loaded once and shared by
 * every cost center in the result.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Repositories.Common;

namespace Pelbefen.BusinessLogic.Core.CostCenter.QueryHandlers
{
    /// <summary>
    /// Handles retrieval queries for cost centers, including dictionary-based attribute values and file attachments.
    /// </summary>
    public class GetCostCenterQueryHandler : GetQueryHandler<GetCostCenterQuery, Domain.Entities.Core.CostCenter>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GetCostCenterQueryHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context.</param>
        /// <param name="mapper">The object mapper.</param>
        public GetCostCenterQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
        {
        }

        /// <summary>
        /// Gets the read-only repository interface for entity retrieval.
        /// </summary>
        /// <returns>The repository interface.</returns>
        protected override IReadDAORepository<Domain.Entities.Core.CostCenter> GetReadDAORepository()
        {
            return _context.CostCenterRepository;
        }


        /// <summary>
        /// Handles a request for retrieving a cost center with its attribute values.
        /// </summary>
        /// <param name="request">The request containing the cost center ID.</param>
        /// <param name="cancellationToken">The cancellation token.</param>
        /// <returns>The command result with the cost center data.</returns>
        public override async Task<ICommandResult> Handle(GetCostCenterQuery request, CancellationToken cancellationToken)
        {
            // Remove gives true only if "FileAttachments" was in the list, and null when With is
            // null, so GetAsync below no longer sees that include.
            bool? withFileAttachments = request.With?.Remove("FileAttachments");
            var result = await _context.CostCenterRepository.GetAsync(request.Id,request);
            var costCenters = result.Data;
            var query = new DataQuery();
            // "Values" makes each definition carry its value list, which the lookups below search
            // by id.
            query.AddWith("Values");
            var dictionaryDefinitions = (await _context.DictionaryDefinitionRepository.GetAllAsync(query)).Data;
            foreach (var costCenter in costCenters)
            {
                costCenter.MapDictionaryAttributes();
                foreach (var attribute in costCenter.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    // The definition is matched by DictionaryDefinitionId and the value by
                    // DictionaryValueId; if either is missing, the ?. chain leaves StringValue
                    // null.
                    attribute.StringValue = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }
                // This loop runs after the single-value loop, so for select controls its joined
                // text replaces whatever that loop wrote.
                foreach (var attribute in costCenter.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect)))
                {
                    var dictionaryValues = dictionaryDefinitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    // The Join keeps the order of the ids and drops ids with no matching value:
                    // ids [A, C] against values A="Red", B="Blue" give "Red". A missing definition
                    // gives an empty string, and a null id list counts as empty.
                    attribute.StringValue = dictionaryValues == null ? string.Empty : String.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(dictionaryValues, id => id, val => val.Id, (id, val) => val.Value));
                }
                foreach (var attribute in costCenter.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.String && (x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect || x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect)))
                {
                    // String-typed select attributes are joined with commas, and a null list gives
                    // an empty string.
                    attribute.StringValue = String.Join(",", (attribute.StringValueList ?? new List<string>()));
                }             
            }
            // Comparing to true treats a null result, when With was null, the same as false.
            if(withFileAttachments == true)
            {
                foreach (var costCenter in costCenters)
                {
                    // Each cost center gets its own repository call for attachments.
                    var attachments = _context.FileResourceRepository.GetAllAssociatedWithCostCenter(costCenter.Id);
                    costCenter.FileAttachments = attachments.Data;
                }
            }
            // costCenters is result.Data itself, so the values set above are part of the returned
            // result.
            return new CommandResult(result);
        }
    }
}
