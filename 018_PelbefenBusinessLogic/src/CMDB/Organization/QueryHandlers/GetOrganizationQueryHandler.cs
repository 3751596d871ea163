/*
 * Loads one organization for a query and fills in display text for its attribute values. The
 * organization's read permission is checked first. It is loaded with the request's options, and
 * all dictionary definitions with their values are fetched once for use in every lookup. Each
 * returned organization then gets dictionary and list attributes flattened into StringValue, SLA
 * contracts taken from its relations and, if asked for, its directly related contacts. The
 * repository's result object is returned, so changes made to its entities here reach the caller.
 */
#region Using Directives

using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

#endregion

namespace Pelbefen.BusinessLogic.CMDB.Organization.QueryHandlers {
    public class GetOrganizationQueryHandler : GetQueryHandler<GetOrganizationQuery, Domain.Entities.Organizations.Organization> {

        private readonly DataPermissionService _dataPermissionService;
        public GetOrganizationQueryHandler(DAOContext context, IMapper mapper, DataPermissionService dataPermissionService) : base(context, mapper) {
            this._dataPermissionService = dataPermissionService;
        }

        override protected IReadDAORepository<Domain.Entities.Organizations.Organization> GetReadDAORepository() {
            return _context.OrganizationsRepository;
        }

        public override async Task<ICommandResult> Handle(GetOrganizationQuery request, CancellationToken cancellationToken) {
            // The permission check runs before any data is read, so a denied caller gets Forbidden
            // and nothing is loaded.
            if (!await _dataPermissionService.IsAccessibleAsync(BusinessObjectType.Organization, request.Id, AccessLevel.Read)) {
                return new CommandResult(Utilities.ResultStatus.Forbidden);
            }

            // Removing "Contacts" from the With list keeps it from reaching GetAsync; the flag is
            // true only when the list exists and held that entry.
            var withContacts = request.With?.Remove("Contacts") == true;
            var result = await _context.OrganizationsRepository.GetAsync(request.Id, request);
            List<Domain.Entities.Organizations.Organization> organizations = result.Data;

            DataQuery prepQuery = new DataQuery();
            prepQuery.AddWith("Values");
            // All definitions are fetched once with their Values included, so the loops below need
            // no query per attribute.
            var dictionaries = (await _context.DictionaryDefinitionRepository.GetAllAsync(prepQuery)).Data;

            foreach (var o in organizations) {
                o.MapDictionaryAttributes();
                //DICTIONARY
                foreach(OrganizationAttributeValue attribute in o.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && x.DictionaryValueId.HasValue)) { 
                    // Gives null when either the definition or the chosen value is not found.
                    attribute.StringValue = dictionaries.FirstOrDefault(x=>x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values.FirstOrDefault(y=>y.Id == attribute.DictionaryValueId)?.Value;
                }
                //DICTIONARY multiselect
                foreach(OrganizationAttributeValue attribute in o.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.DictionaryValue && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect))) { 
                    // If no definition matches, values is null and StringValue becomes null.
                    var values = dictionaries.FirstOrDefault(x=>x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    // An attribute matched by both dictionary loops is overwritten here. Join
                    // keeps the order of DictionaryValueIds and drops ids with no match: ids [A,
                    // C] with values A "Red" and B "Blue" give "Red".
                    attribute.StringValue = values == null ? null : string.Join(",", (attribute.DictionaryValueIds??new List<Guid>()).Join(values, id => id, val=> val.Id, (id, val) => { return val.Value;}));
                }
                //List multiselect
                foreach(OrganizationAttributeValue attribute in o.AttributeValues.Where(x => x.Attribute.DataType == Shared.AttributeDataType.String && (x.Attribute.ControlType == Shared.AttributeControlType.MultiSelect || x.Attribute.ControlType == Shared.AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == Shared.AttributeControlType.SingleSelect))) { 
                    // A null list gives an empty string, not null.
                    attribute.StringValue = string.Join(",", (attribute.StringValueList??new List<string>()));
                }

                // Only relations that have an SLA contract id contribute a contract.
                o.SLAContracts = o.OrganizationRelationOrganization.Where(x => x.SLAContractId.HasValue).Select(x => x.SLAContract).ToList();
                if (withContacts) {
                    // This runs one query for each organization in the result.
                    DataAccessResult<Domain.Entities.Core.Contact> dataAccessResultResult = await _context.ContactRepository.GetAllForOrganizationDirectlyRelated(o.Id, new DataQuery());
                    o.Contacts = dataAccessResultResult.Data;
                }
            }

            return new CommandResult(result);
        }
    }
}
