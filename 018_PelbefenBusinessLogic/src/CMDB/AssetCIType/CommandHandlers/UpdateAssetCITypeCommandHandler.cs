/*
 * Updates a CI type while keeping its type hierarchy acyclic and its translated texts current. The
 * steps run in order: name and description translations are saved, the new parent is checked
 * against the type's own subtree, and the full path name translation is rebuilt from the parent's
 * path. Any view definition names are renamed if the display name changed. After that the entity
 * is edited and committed, and the related types' full path names are updated.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.CMDB.Services;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AssetManagement.AssetCITypes;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Utilities.Extensions;
using Pelbefen.Web.DTO.CMDB.AssetCIType.Commands;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Settings.Translation;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.AssetCIType.CommandHandlers
{
    internal class UpdateAssetCITypeCommandHandler : UpdateCommandHandler<UpdateAssetCITypeCommand, Domain.Entities.AssetManagement.AssetCITypes.AssetCIType>
    {
        /// <summary>
        /// Used only to pick the caller's language for the text of the conflict error message.
        /// </summary>
        private readonly ICallingUserService userService;
        /// <summary>
        /// Stores the name, description and full path name translations and returns the saved
        /// Translation whose Id goes onto the request.
        /// </summary>
        private readonly TranslationService translationService;

        public UpdateAssetCITypeCommandHandler(DAOContext context, IMapper mapper, ICallingUserService userService, TranslationService translationService) : base(context, mapper)
        {
            this.userService = userService;
            this.translationService = translationService;
        }

        protected override ICRUDDAORepository<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> GetCRUDDAORepository()
        {
            return _context.AssetCITypesRepository;
        }

        public override async Task<ICommandResult> Handle(UpdateAssetCITypeCommand request, CancellationToken cancellationToken)
        {
            // Both translations are saved before any validation below, so they are written even
            // when the parent check later rejects the update.
            Translation nameTranslation = await translationService.AddOrUpdate(request.Name, "AssetCIType_Name");
            Translation descTranslation = await translationService.AddOrUpdate(request.Description, "AssetCIType_Description");
            // A null translation result keeps the NameId or DescriptionId the request already
            // carried.
            request.NameId = nameTranslation?.Id ?? request.NameId;
            request.DescriptionId = descTranslation?.Id ?? request.DescriptionId;

            // Collects every descendant of this type plus the type itself. A parent taken from
            // this set would create a cycle.
            List<Guid> childIds = _context.AssetCITypesRepository.GetChildsRecuresive(request.Id)
                        .Data
                        .Select(c => c.Id)
                        .Append(request.Id)
                        .ToList();

            // For example, if A has child B, giving A the parent B or the parent A yields a
            // Conflict result, and nothing is edited or committed.
            if (request.ParentId != null && childIds.Contains(request.ParentId!.Value))
            {
                var result = new CommandResult() { CommandStatus = Utilities.ResultStatus.Conflict };
                result.AddErrorMessage("", $"Selected parent type can't be parent type of type {request.Name.GetText(userService.UserLanguage)}!");
                return result;
            }

            // If parent is set, take parent Full path name and append self entry.
            if (request.ParentId != null)
            {
                // Loads the parent together with its FullPathName entries, because the new path is
                // built from them.
                Domain.Entities.AssetManagement.AssetCITypes.AssetCIType parent = (await _context.AssetCITypesRepository.GetAsync((Guid)request.ParentId!,
                                                                    new DataQuery().AddWith("FullPathName.Entries"))).Data.FirstOrDefault();


                // One entry per parent language: a parent text "Hardware" and a name "Server" give
                // "Hardware \ Server". Languages found only on this type's name get no path entry.
                TranslationDto fullPathTranslation = new TranslationDto()
                {
                    IsSystem = true,
                    Key = "CIRelationType_FullPathName",
                    Entries = parent.FullPathName.Entries.Select(parentEntry => new TranslationEntryDto
                    {
                        LanguageCode = parentEntry.LanguageCode,
                        Text = $"{parentEntry.Text} \\ {request.Name.GetTextOrDefault(parentEntry.LanguageCode)}"

                    }
                    ).ToList()
                };
                Translation fullPathName = await translationService.AddOrUpdate(fullPathTranslation, "CIRelationType_FullPathName");
                request.FullPathNameId = fullPathName?.Id ?? request.FullPathNameId;
            }
            else
            {
                // A type without a parent uses its own name translation as its full path name.
                request.FullPathNameId = request.NameId;
            }
            // Compares the stored name with the new name in the context's language. View
            // definitions are renamed only when the text actually differs.
            string name = await _context.AssetCITypesRepository.GetAssetCITypeName(request.Id);
            string newName = request.Name.GetTextOrDefault(_context.UserLanguage);
            if (name != newName)
            {
                // The rename is not committed here. It becomes persistent only through the
                // CommitAsync call further down, and the early return for a missing entity skips
                // that commit.
                await _context.UIViewDefinition.EditAssetCITypeViewNameWithoutCommit(request.Id, name, newName);
            }

            DataAccessResult<Domain.Entities.AssetManagement.AssetCITypes.AssetCIType> editResult = await GetCRUDDAORepository().GetAsync(request.Id, new DataQuery());

            // A missing entity returns the repository result as it is, so the caller gets that
            // lookup result instead of an edit.
            if (editResult.Data.Count == 0)
            {
                return new CommandResult(editResult);
            }

            // The command is mapped onto the tracked entity loaded above, so the edit changes that
            // entity rather than a new instance.
            mapper.Map(request, editResult.Data[0]);
            await GetCRUDDAORepository().EditAsync(editResult.Data[0]);
            await _context.CommitAsync();
            // These run after the commit and get the edited entity, which by then carries the new
            // FullPathNameId.
            await AssetTypeService.UpdateChildrenFullPathName(_context, editResult.Data[0]);
            await AssetTypeService.UpdateParentsFullPathName(_context, editResult.Data[0]);
            
            return new CommandResult(editResult);
        }
    }
}
