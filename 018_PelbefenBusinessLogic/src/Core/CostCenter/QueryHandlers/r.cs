/*
 * Serves cost center lists. The inline handler returns the repository's list projection unchanged.
 * The main handler uses the first filter present, checking document, then issue (after a
 * read-permission check), then organization, and returns that data as it is. Only when no filter
 * is set does it load all cost centers and fill in attachment names and display text for
 * dictionary and choice attributes. That text comes from one bulk load of dictionary definitions
 * and one of file names.
 */
using Pelbefen.Utilities.DataQueries;
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Common.Queries;
using Pelbefen.Web.DTO.Core.CostCenter.Queries;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.Core.CostCenter.QueryHandlers
{
    public class GetCostCenterListInlineListQueryHandler : GetListQueryHandler<GetCostCenterListInlineListQuery, Domain.Entities.Core.CostCenter>
    {
        public GetCostCenterListInlineListQueryHandler(
            DAOContext context,
            IMapper mapper) : base(context, mapper)
        {
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Pelbefen.Domain.Entities.Core.CostCenter> GetReadDAORepository()
        {
            return this._context.CostCenterRepository;
        }

        /// <summary>
        /// Replaces the base flow entirely and returns GetAllForListAsync output with no mapping or
        /// enrichment.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetCostCenterListInlineListQuery request, CancellationToken cancellationToken)
        {
            var documentResult = await this._context.CostCenterRepository.GetAllForListAsync(request);

            return new CommandResult(documentResult);
        }
    }
    public class GetCostCenterListQueryHandler : GetListQueryHandler<GetCostCenterListQuery, Domain.Entities.Core.CostCenter>
    {
        /// <summary>
        /// Used only in the issue branch, to check read access to the requested issue.
        /// </summary>
        private readonly DataPermissionService dataPermissionService;
        public GetCostCenterListQueryHandler(
            DAOContext context,
            IMapper mapper,
            DataPermissionService dataPermissionService) : base(context, mapper)
        {
            this.dataPermissionService = dataPermissionService;
        }

        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<Pelbefen.Domain.Entities.Core.CostCenter> GetReadDAORepository()
        {
            return this._context.CostCenterRepository;
        }

        public override async Task<ICommandResult> Handle(GetCostCenterListQuery request, CancellationToken cancellationToken)
        {
            // Filters are checked in a fixed order, and the first one present wins. For example,
            // when both DocumentId and OrganizationId are set, the handler returns the cost
            // centers linked to the document.
            if (request.DocumentId.HasValue)
            {
                var documentResult = await this._context.CostCenterRepository.GetAllAssociatedWithDocumentAsync(request.DocumentId.Value, request);
                return new CommandResult(documentResult);
            }
            else if (request.AssignedToIssueId.HasValue)
            {
                // A denied check returns Forbidden before any cost center is queried. The document
                // and organization branches make no such check.
                if (!await dataPermissionService.IsAccessibleAsync(BusinessObjectType.Issue, request.AssignedToIssueId.Value, AccessLevel.Read))
                {
                    return new CommandResult(ResultStatus.Forbidden);
                }
                var documentResult = await this._context.CostCenterRepository.GetAllAssociatedWithIssueAsync(request.AssignedToIssueId.Value, request);
                return new CommandResult(documentResult);

            }
            else if (request.OrganizationId.HasValue)
            {
                var documentResult = await this._context.CostCenterRepository.GetAllAssociatedWithOrganizationAsync(request.OrganizationId.Value, request);
                return new CommandResult(documentResult);
            }

            var result = new CommandResult(await this._context.CostCenterRepository.GetAllAsync(request));

            // The loop below changes these entities in place, and result holds the same objects,
            // so result returns them changed.
            var records = result.Data as List<Domain.Entities.Core.CostCenter>;
            var definitionQuery = new DataQuery();
            definitionQuery.AddWith("Values");
            // Loads every dictionary definition with its values once, so the per-attribute lookups
            // below need no further queries.
            var definitionResult = this._context.DictionaryDefinitionRepository.GetAllAsync(definitionQuery).Result;
            var definitions = definitionResult.Data;
            // A single call fetches attachment names for all listed cost centers by their ids.
            var fileNames = this._context.FileResourceRepository.GetOnlyNamesForAllAssociatedWithCostCenters(records.Select(x => x.Id).ToList()).Data;


            foreach (var cc in records)
            {
                // Keeps the file names whose Id matches a FileAttachmentId in this cost center's
                // relation rows.
                cc.FileAttachments = fileNames.Where(x => cc.CostCenterRelationCostCenter.Any(y => x.Id == y.FileAttachmentId)).ToList();
                cc.MapDictionaryAttributes();

                // Dictionaries
                foreach (var attribute in cc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue && x.DictionaryValueId != null))
                {
                    attribute.StringValue = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values
                        .FirstOrDefault(y => y.Id == attribute.DictionaryValueId)?.Value;
                }
                // Runs after the single-value loop, so for these control types it overwrites that
                // text with a joined list. For example, ids [a, b] with values a→"Red" and
                // b→"Blue" give "Red,Blue". Unknown ids are dropped, and a null id list or a
                // missing definition gives an empty string.
                foreach (var attribute in cc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.DictionaryValue
                && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    var definitionValues = definitions.FirstOrDefault(x => x.Id == attribute.Attribute.DictionaryDefinitionId)?.Values;
                    attribute.StringValue = definitionValues == null ? string.Empty : string.Join(",", (attribute.DictionaryValueIds ?? new List<Guid>()).Join(definitionValues, id => id, val => val.Id, (id, val) => val.Value));
                }
                foreach (var attribute in cc.AttributeValues.Where(x => x.Attribute.DataType == AttributeDataType.String
                && (x.Attribute.ControlType == AttributeControlType.MultiSelect || x.Attribute.ControlType == AttributeControlType.CheckBoxGroup || x.Attribute.ControlType == AttributeControlType.SingleSelect)))
                {
                    // String-typed choice attributes already hold their text, so it is only
                    // comma-joined; a null list gives an empty string.
                    attribute.StringValue = string.Join(",", attribute.StringValueList ?? new List<string>());
                }

            }


            return result;
        }
    }
}
