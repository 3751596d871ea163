/*
 * Stores an uploaded protocol file and records a ProtocolRelation row for each linked asset and
 * each linked person, all pointing at that one saved file. Handle first saves a FileResource
 * through FileResourceService. It then builds the relation list from request.AssetIds and
 * request.PersonIds, queues each relation on the protocol repository and commits once. When the
 * commit reports changes and assets were linked, rules for the GeneratedAssetsProtocol event run
 * on those asset ids. The result carries the file id shared by the relations.
 */
using AutoMapper;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.BusinessLogic.Services.HelpDesk.Rules;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.AssetManagement.Assets;
using Pelbefen.Domain.Entities.AssetManagement.Protocols;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.Protocol.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.Protocol.CommandHandelrs
{
    public class CreateProtocolCommmandHandler : CreateCommandHandler<CreateProtocolCommmand, ProtocolRelation>
    {
        /// <summary>
        /// Kept only to hand to FileResourceService when the file is saved.
        /// </summary>
        private readonly ILogger<CreateProtocolCommmandHandler> logger;

        public CreateProtocolCommmandHandler(DAOContext context, IMapper mapper, IServiceProvider serviceProvider, ILogger<CreateProtocolCommmandHandler> logger) : base(context, mapper, serviceProvider)
        {
            this.logger = logger;
        }

        /// <summary>
        /// Repository the base create handler works with; Handle below also queues its relations
        /// here directly.
        /// </summary>
        protected override ICRUDDAORepository<ProtocolRelation> GetCRUDDAORepository()
        {
            return _context.ProtocolRepository;
        }

        public override async Task<ICommandResult> Handle(CreateProtocolCommmand request, CancellationToken cancellationToken)
        {
            // request.Content must not be null, because its Length is read for ContentLength.
            var fileResource = new FileResource
            {
                Id = Guid.NewGuid(),
                DralaDexId = _context.DralaDexId,
                ContentLength = request.Content.Length,
                ContentType = request.ContentType,
                Content = request.Content,
                Name = request.FileName,
            };

            var fileResourceService = new FileResourceService(_context, logger);

            // The local is replaced by the instance the service returns, so the relations below
            // use that instance's Id.
            fileResource = await fileResourceService.SaveFileResource(fileResource);

            var protocols = new List<ProtocolRelation>();

            // True only for a non-null, non-empty AssetIds list; this flag also decides whether
            // asset rules run after the commit.
            var assetsProtocol = request.AssetIds != null && request.AssetIds.Count > 0;

            // With both assets and persons, asset relations come first (PersonId null), then
            // person relations (AssetId null): 2 assets and 3 persons give 5 relations.
            if(assetsProtocol && request.PersonIds != null && request.PersonIds.Count > 0)
            {
                foreach (var assetId in request.AssetIds)
                {
                    protocols.Add(new ProtocolRelation(request, assetId, fileResource.Id, null));
                }

                for (int i = 0; i < request.PersonIds.Count; i++)
                {
                    protocols.Add(new ProtocolRelation(request, null, fileResource.Id, request.PersonIds[i]));
                }
            }
            else if(assetsProtocol)
            {
                foreach (var assetId in request.AssetIds)
                {
                    protocols.Add(new ProtocolRelation(request, assetId, fileResource.Id, null));
                }
            }
            else
            {
                // Reached when there are no asset ids; a null PersonIds list counts as empty.
                var personIds = request.PersonIds ?? new List<Guid>();

                for (int i = 0; i < personIds.Count; i++)
                {
                    protocols.Add(new ProtocolRelation(request, null, fileResource.Id, personIds[i]));
                }

                // With neither assets nor persons, one relation with both ids null is still added,
                // so protocols is never empty and First() below cannot throw.
                if(personIds.Count == 0)
                    protocols.Add(new ProtocolRelation(request, null, fileResource.Id, null));
            }
            
            // Each relation is queued separately; all of them are written by the single
            // CommitAsync call.
            foreach (var protocol in protocols)
            {
                await _context.ProtocolRepository.AddAsync(protocol);
            }
            
            // Rules run only when the commit returns a non-zero count.
            if (await _context.CommitAsync() != 0)
            {
                if (assetsProtocol)
                {
                    // Stub Asset objects carry only the Id and are cast to BaseModel, the element
                    // type RulesInvoker takes.
                    var assetList = request.AssetIds.Select(x => new Asset() { Id = x }).ToList();

                    await new RulesInvoker(EventType.GeneratedAssetsProtocol, assetList.Select(x => x as Pelbefen.Domain.Entities.Common.BaseModel).ToList(), _context, serviceProvider).Invoke();
                }
            }
            
            // Every relation got fileResource.Id, so the first one's FileId is the saved file's
            // id.
            return new CommandResult(protocols.First().FileId);
        }

    }
}
