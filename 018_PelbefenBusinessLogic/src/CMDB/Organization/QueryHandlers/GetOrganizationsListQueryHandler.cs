/*
 * Returns a list of organizations by running one repository query chosen from the request's
 * fields, then fills in related data on the loaded entities before returning them. Handle tests
 * SystemCode, AssignedToDocumentId, AssignedToIssueId, CostCenterId, AssignedToAssetId and
 * Disabled in that order, and only the first one set is used. The document, issue and asset
 * branches first check read permission on that object. The other branches pass data-access
 * conditions from the conditional group service. When no branch sets a result, GetAllAsync runs
 * with those conditions. The enrichment steps then change the entities inside the returned
 * CommandResult in place.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.Organizations;
using Pelbefen.Domain.Entities.Core;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.Shared;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Core.Organization.Queries;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Shared.Common;

namespace Pelbefen.BusinessLogic.CMDB.Organization.QueryHandlers
{
    /// <summary>
    /// Handler for getting a list of organizations with optional filters and related entities.
    /// </summary>
    public class GetOrganizationsListQueryHandler : GetListQueryHandler<GetOrganizationsListQuery, Pelbefen.Domain.Entities.Organizations.Organization>
    {
        /// <summary>
        /// Supplies the organization data-access conditions for the system-code, cost-center,
        /// disabled and fallback queries.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;
        /// <summary>
        /// Checks read access to the document, issue or asset before the query for that object
        /// runs.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;

        /// <summary>
        /// Initializes a new instance of the <see cref="GetOrganizationsListQueryHandler"/> class.
        /// </summary>
        /// <param name="context">The data access context used to manage entity data.</param>
        /// <param name="mapper">The AutoMapper instance for object-to-object mapping.</param>
        /// <param name="conditionalGroupService">The service for managing user conditional group access.</param>
        /// <param name="dataPermissionService">The service for checking data-level access permissions.</param>
        public GetOrganizationsListQueryHandler(DAOContext context, IMapper mapper,
            UserConditionalGroupService conditionalGroupService,
            DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.conditionalGroupService = conditionalGroupService;
            this.dataPermissionService = dataPermissionService;
        }

        /// <summary>
        /// Gets the read-only DAO repository for organizations.
        /// </summary>
        /// <returns>An <see cref="IReadDAORepository{Organization}"/> instance.</returns>
        protected override IReadDAORepository<Pelbefen.Domain.Entities.Organizations.Organization> GetReadDAORepository()
        {
            // Gives the base list handler the organization repository, so generic list handling
            // reads from the same source as Handle.
            return this._context.OrganizationsRepository;
        }

        /// <summary>
        /// Handles the request to retrieve a list of organizations based on the request's filters and related entities.
        /// </summary>
        /// <param name="request">The query request containing filters and options.</param>
        /// <param name="cancellationToken">The cancellation token for the request.</param>
        /// <returns>A task that returns an <see cref="ICommandResult"/> containing the list of organizations.</returns>
        public override async Task<ICommandResult> Handle(GetOrganizationsListQuery request, CancellationToken cancellationToken)
        {
            // Contains only tests for these names and leaves them in With. A null With gives null,
            // and the "== true" comparison turns that into false.
            bool withCostCenters = request.With?.Contains("CostCenters") == true;
            bool withSLAContracts = request.With?.Contains("SLAContracts") == true;
            // Remove both tests for the name and deletes it from With, so the request passed to
            // the repository no longer carries it. These relations are filled in further down
            // instead.
            bool withContacts = request.With?.Remove("Contacts") == true;
            bool withOrganizationContractBillingRates = request.With?.Remove("OrganizationContractBillingRates") == true;

            // Stays null if no filter branch matches, which triggers the fallback query.
            Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Pelbefen.Domain.Entities.Organizations.Organization>? organizations = null;

            // Determine query type
            if (request.SystemCode != null)
            {
                // SystemCode wins over every other filter, and any CostCenterId is passed along
                // with it.
                var conditions = await conditionalGroupService.GetOrganizationDataAccessLevel();
                organizations = await _context.OrganizationsRepository.GetAllWithSystemCode(request.SystemCode.Value, request.CostCenterId, conditions, request);
            }
            else if (request.AssignedToDocumentId != null)
            {
                // Returns Forbidden without querying if the caller cannot read the document.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Document, request.AssignedToDocumentId.Value, AccessLevel.Read))
                    return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);

                organizations = await _context.OrganizationsRepository.GetAllAssociatedWithDocument(request.AssignedToDocumentId.Value, request);
            }
            else if (request.AssignedToIssueId != null)
            {
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read))
                    return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);

                // When no context is given, the issue relation context defaults to
                // OrganizationRelationContextCode.Organization.
                organizations = await _context.OrganizationsRepository.GetAllAssociatedWithIssue(
                    request.AssignedToIssueId.Value,
                    request.AssignedToIssueContextId ?? OrganizationRelationContextCode.Organization);
            }
            else if (request.CostCenterId != null)
            {
                // Reached only when SystemCode, the document id and the issue id are all null.
                var conditions = await conditionalGroupService.GetOrganizationDataAccessLevel();
                organizations = await _context.OrganizationsRepository
                    .GetAllAssociatedWithCostCenter(request.CostCenterId.Value, conditions, request);
            }
            else if (request.AssignedToAssetId != null)
            {
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Asset, request.AssignedToAssetId.Value, AccessLevel.Read))
                    return new CommandResult(Pelbefen.Utilities.ResultStatus.Forbidden);

                // AssetRelationContext is passed through unchanged, including when it is null.
                organizations = await _context.OrganizationsRepository.GetAllAssociatedWithAsset(
                    request.AssignedToAssetId.Value,
                    request.AssetRelationContext,
                    request);
            }
            else if (request.Disabled)
            {
                var conditions = await conditionalGroupService.GetOrganizationDataAccessLevel();
                // Disabled counts only when none of the id filters is set.
                organizations = await _context.OrganizationsRepository.GetAllWithDiasabledAsync(request, conditions);
            }

            // Fallback
            if (organizations == null)
            {
                // Runs when no filter branch produced a result.
                var conditions = await conditionalGroupService.GetOrganizationDataAccessLevel();
                organizations = await _context.OrganizationsRepository.GetAllAsync(request, conditions);
            }

            var commandResult = new CommandResult(organizations);
            // The "as" cast gives null if Data is not a List of Organization, and the loops below
            // dereference it with "!".
            var orgs = commandResult.Data as List<Pelbefen.Domain.Entities.Organizations.Organization>;

            // --- Related Entity Enhancements ---

            if (withCostCenters)
            {
                foreach (var organization in orgs!)
                {
                    // Builds cost centers from the organization's relation rows that have a
                    // CostCenterId, using each row's CostCenter navigation.
                    organization.CostCenters = organization.OrganizationRelationOrganization
                        .Where(x => x.CostCenterId != null)
                        .Select(x => x.CostCenter!)
                        .ToList();
                }
            }

            if (withSLAContracts)
            {
                foreach (var organization in orgs!)
                {
                    // Uses the same relation rows as cost centers, keeping the ones that carry an
                    // SLA contract.
                    organization.SLAContracts = organization.OrganizationRelationOrganization
                        .Where(x => x.SLAContractId != null)
                        .Select(x => x.SLAContract!)
                        .ToList();
                }
            }

            if (withContacts)
            {
                foreach (var organization in orgs!)
                {
                    // Makes one repository call per organization. A new default DataQuery is used,
                    // so no request filters or paging apply to contacts.
                    var contactsResult = await _context.ContactRepository
                    .GetAllForOrganizationDirectlyRelated(organization.Id, new DataQuery());

                    organization.Contacts = contactsResult.Data!;                
                }
            }

            if(withOrganizationContractBillingRates)
            {
                foreach (var organization in orgs!)
                {
                    var orgCopy = organization;
                    // Reads the billing-rate relations for each organization separately.
                    var relations = this._context.OrganizationRelationRepository.GetAllOrganizationContractBillingRate(organization.Id);
                    // Two rates named A and B with periods p1 and p2 give "A [ p1 ], B [ p2 ]".
                    // With no relations the result is an empty string.
                    orgCopy.OrganizationContractBillingRate = string.Join(", ", relations.Select(cbr => cbr.OrganizationContractBillingRate.Name + " [ "+cbr.OrganizationContractBillingRate.BillingPeriod.ToString()+" ]"));
                }
            }

            // Enhance attribute values with dictionary values

            var dictionaryQueryModel = new DataQuery();
            // Loads every dictionary definition with its values once, and this set is reused for
            // all organizations.
            dictionaryQueryModel.AddWith("Values");
            var dictionaryModels = (await _context.DictionaryDefinitionRepository.GetAllAsync(dictionaryQueryModel)).Data;

            foreach (var organization in orgs!)
            {
                organization.MapDictionaryAttributes();

                foreach (var attribute in organization.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    // Single dictionary value: takes the text of the value matching
                    // DictionaryValueId, or null if the definition or the value is not found.
                    attribute.StringValue = dictionaryModels?.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values
                        .FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }

                // Select-type dictionary attributes are handled here after the single-value pass,
                // so for those attributes this result overwrites the earlier one.
                foreach (var attribute in organization.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    var values = dictionaryModels!.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    // Join keeps the order of DictionaryValueIds and drops ids with no matching
                    // value. For example, ids [b, a] with a="X" and b="Y" give "Y,X". A missing
                    // definition gives an empty string.
                    attribute.StringValue = values == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(values, id => id, val => val.Id, (id, val) => val.Value));
                }

                foreach (var attribute in organization.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    // String-typed select attributes join their list with commas, and a null list
                    // gives an empty string.
                    attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
                }
            }

            // Data holds the same list that was changed above, so the caller receives the enriched
            // entities.
            return commandResult;
        }
    }
}
