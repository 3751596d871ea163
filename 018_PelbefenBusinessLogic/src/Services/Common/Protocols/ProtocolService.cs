/*
 * Produces protocol documents, or a report for the designer, from a stored protocol definition.
 * The definition's DataType picks one of the builders for assets, issues, persons, documents or
 * warehouse documents, and each builder gets the same context, language and object ids. Generate
 * builds and saves through the chosen builder and returns the ids of the saved protocols. Asset
 * protocols of the usage and hand-over types are split by previous user, so one call can save
 * several protocols with consecutive numbers. The service keeps mutable state in objectIds and
 * builder, and later steps read whatever the earlier steps stored there.
 */
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.Core.Documents;
using Pelbefen.BusinessLogic.Services.Core.Persons;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Shared.AssetManagement;
using Pelbefen.BusinessLogic.Common.Services;
using FastReport;

namespace Pelbefen.BusinessLogic.Services.Common.Protocols
{
    public class ProtocolService
    {
        private readonly DAOContext context;
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly UserConditionalGroupService conditionalGroupService;
        private readonly ILoggerFactory loggerFactory;
        private readonly Guid protocolDefinitionId;
        private readonly LanguageCode lang;
        /// <summary>
        /// Not readonly because asset generation replaces it with each previous-user group before
        /// building; after such a call it holds only the last group.
        /// </summary>
        private List<Guid> objectIds;
        private readonly Guid? personId;
        private readonly List<Guid> addditionalObjectIds;
        /// <summary>
        /// Set by the DataType switch or by each single asset build, and then used by the next
        /// build, save or designer call.
        /// </summary>
        private ProtocolBuilder builder;

        public ProtocolService(DAOContext context, ICallingUserService callingUserService, IServiceProvider serviceProvider,
            UserConditionalGroupService conditionalGroupService, ILoggerFactory loggerFactory, Guid protocolDefinitionId,
            LanguageCode lang, List<Guid> objectIds, Guid? personId, List<Guid> addditionalObjectIds)
        {
            this.context = context;
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            this.conditionalGroupService = conditionalGroupService;
            this.loggerFactory = loggerFactory;
            this.protocolDefinitionId = protocolDefinitionId;
            this.lang = lang;
            this.objectIds = objectIds;
            this.personId = personId;
            this.addditionalObjectIds = addditionalObjectIds;
        }

        /// <summary>
        /// The designer path also covers asset definitions and builds the asset builder without an
        /// auto number; it does not check objectIds.
        /// </summary>
        public async Task<Report> GetReportToDesigner()
        {
            var queryResult = await context.ProtocolDefinitionRepository.GetAsync(protocolDefinitionId);
            var protocolDefinition = queryResult.Data.FirstOrDefault();
            if (protocolDefinition == null)
            {
                throw new ProtocolBuildException();
            }

            switch (protocolDefinition.DataType)
            {
                case ProtocolDataType.Assets:
                    builder = PrepareAssetsProtocolBuilder();
                    break;
                case ProtocolDataType.Issues:
                    builder = PrepareIssueProtocolBuilder();
                    break;
                case ProtocolDataType.Persons:
                    builder = PreparePersonProtocolBuilder();
                    break;
                case ProtocolDataType.Documents:
                    builder = PrepareDocumentProtocolBuilder();
                    break;
                case ProtocolDataType.WarehouseDocuments:
                    builder = PrepareWarehouseDocumentProtocolBuilder();
                    break;
            }

            return await builder.GetReportToDesigner();
        }

        public async Task<List<Guid>> Generate()
        {
            var queryResult = await context.ProtocolDefinitionRepository.GetAsync(protocolDefinitionId);
            var protocolDefinition = queryResult.Data.FirstOrDefault();
            if (protocolDefinition == null)
            {
                throw new ProtocolBuildException();
            }

            // A null list fails the first test (null is not equal to 0) but is caught by the
            // second, so both null and empty lists throw.
            if (objectIds?.Count() == 0 || objectIds == null)
            {
                throw new ProtocolBuildException();
            }

            // Assets are missing from this switch because GenerateAssetProtocol creates its own
            // builder for each protocol it saves.
            switch (protocolDefinition.DataType)
            {
                case ProtocolDataType.Issues:
                    builder = PrepareIssueProtocolBuilder();
                    break;
                case ProtocolDataType.Persons:
                    builder = PreparePersonProtocolBuilder();
                    break;
                case ProtocolDataType.Documents:
                    builder = PrepareDocumentProtocolBuilder();
                    break;
                case ProtocolDataType.WarehouseDocuments:
                    builder = PrepareWarehouseDocumentProtocolBuilder();
                    break;
            }
            List<Guid> result;
            if (protocolDefinition.DataType == ProtocolDataType.Assets)
            {
                result = await GenerateAssetProtocol(protocolDefinition.Type, protocolDefinition.AutoNumber);
            }
            else
            {
                result = await GenerateProtocol();

            }

            return result;
        }

        private async Task<List<Guid>> GenerateProtocol()
        {
            await builder.BuidAsync();
            var id = await builder.SaveAsync();
            return new List<Guid> { id };
        }

        /// <summary>
        /// For usage and hand-over protocols, one protocol is saved per previous-user group, and
        /// each takes the next number: autoNumber 10 with three groups gives 10, 11 and 12. Other
        /// asset types produce a single protocol without a number.
        /// </summary>
        private async Task<List<Guid>> GenerateAssetProtocol(ProtocolType type, int autoNumber)
        {

            var result = new List<Guid>();

            if (type == ProtocolType.DocumentUsageProtocol || type == ProtocolType.HandOverProtocol)
            {
                var dictOldUsedBy = await context.AssetRepository.GetAllAssetssGroupedByOldUsedBy(objectIds);
                foreach (var oldUsedByGroup in dictOldUsedBy)
                {
                    // The next builder reads this field, which is why it is overwritten before
                    // each build.
                    objectIds = oldUsedByGroup.Value;
                    result.Add(await GenerateSingleAssetProtcol(autoNumber++));
                }
            }
            else
            {
                result.Add(await GenerateSingleAssetProtcol());
            }

            return result;
        }

        /// <summary>
        /// A new builder is created for each protocol so that it picks up the current objectIds and
        /// auto number.
        /// </summary>
        private async Task<Guid> GenerateSingleAssetProtcol(int? autoNumber = null)
        {
            builder = PrepareAssetsProtocolBuilder(autoNumber);
            await builder.BuidAsync();
            return await builder.SaveAsync();
        }

        private ProtocolBuilder PrepareAssetsProtocolBuilder(int? autoNumber = null)
        {
            var loggerAsset = loggerFactory.CreateLogger<AsssetProtocolBuilder>();
            // The optional person becomes a list of zero or one ids for the asset builder.
            var personIds = personId.HasValue ? new List<Guid> { personId.Value } : new List<Guid>();
            return new AsssetProtocolBuilder(context, callingUserService, serviceProvider, loggerAsset, protocolDefinitionId, lang, objectIds, personIds, addditionalObjectIds, null, autoNumber);
        }
        
        private ProtocolBuilder PrepareIssueProtocolBuilder()
        {
            var loggerIssue = loggerFactory.CreateLogger<IssueProtocolBuilder>();
            return new IssueProtocolBuilder(context, callingUserService, serviceProvider, loggerIssue, protocolDefinitionId, lang, objectIds, true);
        }
        
        private ProtocolBuilder PreparePersonProtocolBuilder()
        {
            var loggerPerson = loggerFactory.CreateLogger<PersonProtocolBuilder>();
            return new PersonProtocolBuilder(context, callingUserService, serviceProvider, conditionalGroupService, loggerPerson, protocolDefinitionId, lang, objectIds, true);
        }
        
        private ProtocolBuilder PrepareDocumentProtocolBuilder()
        {
            var loggerDocument = loggerFactory.CreateLogger<DocumentProtocolBuilder>();
            return new DocumentProtocolBuilder(context, callingUserService, serviceProvider, loggerDocument, protocolDefinitionId, lang, objectIds);
        }
        
        private ProtocolBuilder PrepareWarehouseDocumentProtocolBuilder()
        {
            var loggerWarehouseDocument = loggerFactory.CreateLogger<WarehouseDocumentProtocolBuilder>();
            return new WarehouseDocumentProtocolBuilder(context, callingUserService, serviceProvider, loggerWarehouseDocument, protocolDefinitionId, lang, objectIds);
        }
    }
}
