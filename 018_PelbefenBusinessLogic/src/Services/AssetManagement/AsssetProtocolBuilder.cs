/*
 * Builds an asset protocol report and stores it as a file linked to assets and people. Callers run
 * BuidAsync first: it prepares the report, loads asset, product, person and calling-user rows from
 * the repositories, registers them as report data and then decides which people the protocol
 * belongs to. SaveAsync then renders the report, adds the file, writes one protocol relation per
 * asset and per assigned person, and commits. On a non-zero commit result it fires the
 * generated-protocol rules. GetReportToDesigner reuses the same build path with sample ids.
 */
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common.Protocols;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.AssetManagement;
using FastReport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.Web.DTO.CMDB.Protocol;

namespace Pelbefen.BusinessLogic.Services.AssetManagement
{
    public class AsssetProtocolBuilder : ProtocolBuilder
    {
        private List<Guid> assetIds;
        private List<Guid> personIds;
        private List<Guid> productIds;
        /// <summary>
        /// Never null: it starts empty or with the person passed to the constructor, and
        /// GetPersonToAssign fills it only while it is still empty.
        /// </summary>
        private List<Guid?> personsToAssign;

        public List<AssetProtocolDto> assets;
        private List<BasePersonProtocolDto> persons;
        private List<ProductProtocolDto> products;
        private List<BasePersonProtocolDto> logged;

        public AsssetProtocolBuilder(
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            ILogger logger,
            Guid protocolDefinitionId,
            LanguageCode lang,
            List<Guid> assetIds,
            List<Guid> personIds,
            List<Guid> productIds,
            Guid? personToAssign = null,
            int? autoNumber = null
        ) : base(context, callingUserService, serviceProvider, logger, protocolDefinitionId, lang, autoNumber)
        {
            this.assetIds = assetIds;
            this.personIds = personIds;
            this.productIds = productIds;
            this.personsToAssign = personToAssign == null ? [] : [personToAssign];
        }

        public override async Task BuidAsync()
        {
            await InitializeReport();
            await GetData();

            RegisterData(assets, "Assets", 4);
            RegisterData(products, "Products", 4);
            RegisterData(persons, "Persons", 2);
            RegisterData(logged, "Logged", 2);

            // Runs last because it reads the loaded assets and the protocol definition type.
            GetPersonToAssign();
        }
        public override async Task<Guid> SaveAsync()
        {
            // Without a mask the name gets a date-placeholder prefix, e.g. definition name
            // Handover gives %YYYY%_%MM%_%DD%_Handover.
            var fileName = string.IsNullOrEmpty(ProtocolDefinition.Mask)
                ? "%YYYY%_%MM%_%DD%_" + ProtocolDefinition.Name
                : ProtocolDefinition.Mask;

            var reportBinary = PrepareReport(ProtocolDefinition.Name);
            var file = await AddFile(reportBinary, fileName);

            // One relation per asset and one per assigned person are added before the single
            // commit that follows; with no assets and no assigned person, only the file itself is
            // added.
            foreach (var id in assetIds)
                await AssignProtocol(file.Id, ProtocolDefinition.Id, id);

            foreach (var id in personsToAssign)
                await AssignProtocolToPerson(file.Id, ProtocolDefinition.Id, id);

            // commit 
            if (await context.CommitAsync() != 0)
            {
                try
                {
                    List<Asset> assets = assetIds.Select(x => new Asset() { Id = x }).ToList();
                    var rulesInvoker = new RulesInvoker(EventType.GeneratedAssetsProtocol, new List<BaseModel>(assets), context, serviceProvider);

                    await rulesInvoker.Invoke();
                }
                catch (Exception ex)
                {
                    logger.LogError("AsssetProtocolBuilder RulesInvoker Err:" + ex.Message);
                    throw ex;
                }
            }

            return file.Id;
        }

        public override async Task<Report> GetReportToDesigner()
        {
            // Picks at most one id from each repository so the designer previews the report with
            // sample rows; an empty repository leaves its id list empty.
            var assetId = await context.AssetRepository.GetFirstId();
            assetIds = assetId.HasValue ? [assetId.Value] : [];
            var productId = await context.ProductRepository.GetFirstId();
            productIds = productId.HasValue ? [productId.Value] : [];
            var personIds = await context.PersonDAORepository.GetFirstId();
            this.personIds = personIds.HasValue ? [personIds.Value] : [];
            await BuidAsync();

            return GetReport();
        }


        #region private methods
        /// <summary>
        /// The Parameters JSON stores every id that went into the report plus the first protocol
        /// detail's numbers, so each relation records the whole protocol's inputs, not only its own
        /// asset. Fields loaded by GetData serialize as null if it never ran.
        /// </summary>
        protected override async Task AssignProtocol(Guid fileId, Guid definitionId, Guid assetId)
        {
            var protocolRelation = new ProtocolRelation()
            {
                FileId = fileId,
                ProtocolDefinitionId = definitionId,
                AssetId = assetId,
                CreatedDate = DateTime.UtcNow,
                LanguageCode = lang,
                Parameters = JsonConvert.SerializeObject(new
                {
                    AssetIds = assets?.Select(x => x.Id),
                    ProductIds = products?.Select(x => x.Id),
                    PersonIds = persons?.Select(x => x.Id),
                    AutoNumber = protocolDetails?.FirstOrDefault()?.AutoNumber,
                    ProtocolNumber = protocolDetails?.FirstOrDefault()?.Number,
                    LoggedPersonsIds = logged?.Select(x => x.Id),
                }),
            };

            await context.ProtocolRepository.AddAsync(protocolRelation);
        }

        /// <summary>
        /// Same payload as AssignProtocol, linked to a person instead of an asset; personId comes
        /// from personsToAssign.
        /// </summary>
        protected async Task AssignProtocolToPerson(Guid fileId, Guid definitionId, Guid? personId)
        {
            var protocolRelation = new ProtocolRelation()
            {
                FileId = fileId,
                ProtocolDefinitionId = definitionId,
                PersonId = personId,
                CreatedDate = DateTime.UtcNow,
                LanguageCode = lang,
                Parameters = JsonConvert.SerializeObject(new
                {
                    AssetIds = assets?.Select(x => x.Id),
                    ProductIds = products?.Select(x => x.Id),
                    PersonIds = persons?.Select(x => x.Id),
                    AutoNumber = protocolDetails?.FirstOrDefault()?.AutoNumber,
                    ProtocolNumber = protocolDetails?.FirstOrDefault()?.Number,
                    LoggedPersonsIds = logged?.Select(x => x.Id),
                }),
            };

            await context.ProtocolRepository.AddAsync(protocolRelation);
        }

        public override async Task GetData()
        {
            // Assets are always queried; persons and products start empty and are queried only
            // when ids were given.
            assets = await context.AssetRepository.GetAssetProtocolList(assetIds);
            persons = [];
            if(personIds?.Any() == true)
            {
                var personList = await context.PersonDAORepository.GetBasePersonProtocolList(personIds);
                persons.AddRange(personList);
            }

            // Hardware scan data is attached only to assets that have an agent.
            foreach (var asset in assets)
                if (asset.AgentId != null)
                    asset.ScanWindowsHardware = await context.ScanHardware.GetScanWindowsHardwareProtocol((Guid)asset.AgentId);

            products = [];
            if(productIds != null && productIds.Count > 0)
            {
                products = await context.ProductRepository.GetProductProtocolList(productIds);
            }


            // The calling user is always looked up and stored as the single Logged entry,
            // independent of the person ids passed in.
            Guid loggedPersonId = callingUserService.UserId;
            BasePersonProtocolDto loggedPerson = (await context.PersonDAORepository.GetBasePersonProtocolList(new() { loggedPersonId })).FirstOrDefault();
            logged = new() { loggedPerson };
        }

        /// <summary>
        /// Only the first loaded asset decides the people. Transfer adds its previous user and then
        /// its current user, ReleaseReturn adds the previous user, and Move and Activation add the
        /// current user. Other types add nobody, and missing user ids are skipped, so the list can
        /// stay empty.
        /// </summary>
        private void GetPersonToAssign()
        {
            //If we are creating Protocol and person id is set we dont have to get it anymore
            if (personsToAssign?.Any() == true)
                return;

            if (ProtocolDefinition.Type == ProtocolType.Transfer)
            {
                var oldUsedById = assets?.FirstOrDefault()?.OldUsedById;
                if (oldUsedById != null)
                {
                    personsToAssign.Add((Guid)oldUsedById);
                }

                var usedById = assets?.FirstOrDefault()?.UsedById;
                if (usedById != null)
                {
                    personsToAssign.Add((Guid)usedById);
                    return;
                }
            }
            else if (ProtocolDefinition.Type == ProtocolType.ReleaseReturn)
            {
                var oldUsedById = assets?.FirstOrDefault()?.OldUsedById;
                if (oldUsedById != null)
                {
                    personsToAssign.Add((Guid)oldUsedById);
                    return;
                }
            }
            else if (ProtocolDefinition.Type == ProtocolType.Move || ProtocolDefinition.Type == ProtocolType.Activation)
            {
                var usedById = assets?.FirstOrDefault()?.UsedById;
                if (usedById != null)
                    personsToAssign.Add((Guid)usedById);
            }
        }

        /// <summary>
        /// These getters return an empty list instead of null when GetData has not run.
        /// </summary>
        public List<AssetProtocolDto> GetAssets()
        {
            return assets ?? new();
        }
        public List<ProductProtocolDto> GetProducts()
        {
            return products ?? new();
        }
        public List<BasePersonProtocolDto> GetPersons()
        {
            return persons ?? new();
        }
        #endregion
    }
}
