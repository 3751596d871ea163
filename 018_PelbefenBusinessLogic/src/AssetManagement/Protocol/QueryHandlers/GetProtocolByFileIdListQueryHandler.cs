/*
 * Loads the protocol relations stored for one file and fills the first one with data rebuilt from
 * its saved JSON parameters. The first relation's Parameters text is deserialized into
 * ProtocolParameters. The definition's data type then picks one of five builders: asset, issue,
 * person, document or warehouse document. The chosen builder gets the stored ids, runs GetData and
 * has its output copied into the matching collections of that relation. The logged person and the
 * number details are also set on the first relation. The other relations are returned as loaded.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.BusinessLogic.Services.AssetManagement;
using Pelbefen.BusinessLogic.Services.Core.Documents;
using Pelbefen.BusinessLogic.Services.Core.Persons;
using Pelbefen.BusinessLogic.Services.HelpDesk.Issues;
using Pelbefen.BusinessLogic.Services.Warehouse;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Web.DTO.CMDB.Protocol.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Collections.Generic;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.QueryHandlers
{
    public class GetProtocolByFileIdListQueryHandler : GetListQueryHandler<GetProtocolByFileIdListQuery, ProtocolRelation>
    {
        /// <summary>
        /// This and the next two fields are passed unchanged to whichever builder runs.
        /// </summary>
        private readonly ICallingUserService callingUserService;
        private readonly IServiceProvider serviceProvider;
        private readonly ILoggerFactory loggerFactory;
        /// <summary>
        /// Only PersonProtocolBuilder receives this service.
        /// </summary>
        private readonly UserConditionalGroupService conditionalGroupService;

        public GetProtocolByFileIdListQueryHandler(
            DAOContext context,
            ICallingUserService callingUserService,
            IServiceProvider serviceProvider,
            ILoggerFactory loggerFactory,
            UserConditionalGroupService conditionalGroupService,
            IMapper mapper) : base(context, mapper) 
        {
            this.callingUserService = callingUserService;
            this.serviceProvider = serviceProvider;
            this.loggerFactory = loggerFactory;
            this.conditionalGroupService = conditionalGroupService;

        }
        protected override Pelbefen.DataAccess.Core.Repositories.Common.IReadDAORepository<ProtocolRelation> GetReadDAORepository()
        {
            return _context.ProtocolRepository;
        }

        public override async Task<Pelbefen.Web.DTO.Common.Commands.ICommandResult> Handle(GetProtocolByFileIdListQuery request, CancellationToken cancellationToken)
        {
            var protocols = await _context.ProtocolRepository.GetByFileId(request.FileId);

            // An empty list skips every step below and is returned as an empty result.
            if (protocols.Any())
            {
                // Only the first relation's Parameters are read; the JSON text "null" yields a
                // null object, which the next check skips.
                ProtocolParameters _params = JsonConvert.DeserializeObject<ProtocolParameters>(protocols[0].Parameters);

                if (_params != null)
                {
                    // The stored int is compared with ProtocolDataType values; a value matching
                    // none of them runs no builder, yet Logged and Details are still set.
                    var type = protocols[0].ProtocolDefinitionDataType;
                    // Details is a one-element list holding the stored Number and AutoNumber.
                    var number = new List<Web.DTO.CMDB.Protocol.ProtocolDetailsDto>() {new Web.DTO.CMDB.Protocol.ProtocolDetailsDto() { Number = _params.Number, AutoNumber = _params.AutoNumber} };

                    if (type == (int)Pelbefen.Shared.AssetManagement.ProtocolDataType.Asset)
                    {
                        var logger = loggerFactory.CreateLogger<AsssetProtocolBuilder>();
                        // The asset builder takes asset, person and product ids, and its output
                        // fills three collections.
                        var builder = new AsssetProtocolBuilder(_context, callingUserService, serviceProvider, logger, protocols[0].ProtocolDefinitionId, _context.UserLanguage,_params.AssetIds, _params.PersonIds,_params.ProductIds);

                        // Each builder's getters are read only after its GetData has been awaited.
                        await builder.GetData();

                        protocols[0].Assets = builder.GetAssets();
                        protocols[0].AssetPersons = builder.GetPersons();
                        protocols[0].Products = builder.GetProducts();
                    }
                    else if(type == (int)Pelbefen.Shared.AssetManagement.ProtocolDataType.Issue)
                    {
                        var logger = loggerFactory.CreateLogger<IssueProtocolBuilder>();
                        var builder = new IssueProtocolBuilder(_context, callingUserService, serviceProvider, logger, protocols[0].ProtocolDefinitionId, _context.UserLanguage, _params.IssueIds, true );

                        await builder.GetData();

                        protocols[0].Issues = builder.GetIssues();
                    }
                    else if (type == (int)Pelbefen.Shared.AssetManagement.ProtocolDataType.Person)
                    {
                        var logger = loggerFactory.CreateLogger<PersonProtocolBuilder>();
                        // The same PersonIds key used by the asset branch feeds the person builder
                        // here.
                        var builder = new PersonProtocolBuilder(_context, callingUserService, serviceProvider,conditionalGroupService, logger, protocols[0].ProtocolDefinitionId, _context.UserLanguage, _params.PersonIds, true);

                        await builder.GetData();

                        protocols[0].Persons = builder.GetPersons();

                    }
                    else if (type == (int)Pelbefen.Shared.AssetManagement.ProtocolDataType.Document)
                    {
                        var logger = loggerFactory.CreateLogger<DocumentProtocolBuilder>();
                        var builder = new DocumentProtocolBuilder(_context, callingUserService, serviceProvider, logger,  protocols[0].ProtocolDefinitionId, _context.UserLanguage, _params.Documents);

                        await builder.GetData();

                        protocols[0].Documents = builder.GetDocuments();
                    }
                    else if (type == (int)Pelbefen.Shared.AssetManagement.ProtocolDataType.WarehouseDocument)
                    {
                        var logger = loggerFactory.CreateLogger<WarehouseDocumentProtocolBuilder>();
                        var builder = new WarehouseDocumentProtocolBuilder(_context, callingUserService, serviceProvider, logger, protocols[0].ProtocolDefinitionId, _context.UserLanguage, _params.WarehouseDocuments);

                        await builder.GetData();

                        protocols[0].WarehouseDocuments = builder.GetWarehouseDocuments();
                    }

                    // Only the first id in Logged is used; a null or empty list leaves Logged
                    // unset.
                    if(_params.Logged?.Any() == true)
                    {
                        var logged = await GetLogged(_params.Logged.First());
                        protocols[0].Logged = logged;
                    }

                    protocols[0].Details = number;
                }
            }

            // The whole list, enriched first element included, is wrapped as
            // ProtocolForAdvancedViewDto results.
            return new CommandResult(new Pelbefen.DataAccess.Core.Helpers.DataAccessResult<Web.DTO.CMDB.Protocol.ProtocolForAdvancedViewDto>(protocols));
        }


        /// <summary>
        /// Returns a one-element list for one person id; if the repository finds nothing, that
        /// element is FirstOrDefault's default value.
        /// </summary>
        private async Task<List<Web.DTO.CMDB.Protocol.BasePersonProtocolDto>> GetLogged(Guid personId)
        {
            var logged = await _context.PersonDAORepository.GetBasePersonProtocolList(new List<Guid> { personId });

            var person = logged.FirstOrDefault();
            return new List<Web.DTO.CMDB.Protocol.BasePersonProtocolDto>() { person};
        }

    }

    /// <summary>
    /// Shape of the JSON stored in ProtocolRelation.Parameters; JSON keys are matched to these
    /// properties by name.
    /// </summary>
    public class ProtocolParameters
    {
        public List<Guid> AssetIds { get; set; }
        public List<Guid> ProductIds { get; set; }
        public List<Guid> PersonIds { get; set; }
        public List<Guid> IssueIds { get; set; }
        public List<Guid> Documents { get; set; }
        public List<Guid> WarehouseDocuments { get; set; }
        /// <summary>
        /// AutoNumber and Number are copied into the relation's Details, not used for lookup.
        /// </summary>
        public int AutoNumber { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// A list, though only its first id is read.
        /// </summary>
        public List<Guid> Logged { get; set; }
    }

}
