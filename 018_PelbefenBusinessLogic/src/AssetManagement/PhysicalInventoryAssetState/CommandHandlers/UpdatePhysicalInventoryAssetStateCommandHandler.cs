/*
 * Updates a physical inventory asset state whose name is stored as a translation. Handle first
 * writes the name through TranslationService and points the request's NameId at the resulting
 * translation. It then rejects the update if another state already has that name in the current
 * user's language. Only after that does the base UpdateCommandHandler run.
 */
using System.Threading;
using System.Threading.Tasks;

using AutoMapper;

using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.PhysicalInventory;
using Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState.Commands;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.AssetManagement.PhysicalInventoryAssetState.CommandHandlers
{
    public class UpdatePhysicalInventoryAssetStateCommandHandler : UpdateCommandHandler<UpdatePhysicalInventoryAssetStateCommand, Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState>
    {
        private readonly TranslationService translationService;

        public UpdatePhysicalInventoryAssetStateCommandHandler(DAOContext context, IMapper mapper, TranslationService translationService) : base(context, mapper)
        {
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState> GetCRUDDAORepository()
        {
            return this._context.PhysicalInventoryAssetStateRepository;
        }

        public override async Task<ICommandResult> Handle(UpdatePhysicalInventoryAssetStateCommand request, CancellationToken cancellationToken)
        {
            // The translation key is the entity type name plus "_Name" plus the id, so id 5 gives
            // "PhysicalInventoryAssetState_Name5".
            Domain.Entities.Translations.Translation addedTranslation = await this.translationService.AddOrUpdate(request.Name, nameof(Domain.Entities.PhysicalInventory.PhysicalInventoryAssetState) + "_Name" + request.Id);
            // Set before base.Handle so the request it receives carries the translation's id. A
            // null translation leaves the incoming NameId as it was.
            request.NameId = addedTranslation == null ? request.NameId : addedTranslation.Id;
            // nameText is null when no translation came back.
            string nameText = addedTranslation?.GetText(this._context.UserLanguage);
            // A match on the state's own Id is ignored, so only a different state with the same
            // name triggers Conflict.
            if (this._context.PhysicalInventoryAssetStateRepository.GetAllWithName(nameText).Result.Data.Any(x => x.Id != request.Id))
            {
                Common.Commands.CommandResult errorResult = new Common.Commands.CommandResult { CommandStatus = Utilities.ResultStatus.Conflict };
                // This message is built from request.Name directly, not through a localizer.
                errorResult.AddErrorMessage(string.Empty, $"Physical inventory asset state named {request.Name} already exists!");
                return errorResult;
            }

            return await base.Handle(request, cancellationToken);
        }
    }
}
