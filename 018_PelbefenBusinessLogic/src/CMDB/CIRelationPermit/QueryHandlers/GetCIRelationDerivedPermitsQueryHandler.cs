/*
 * Returns every relation permit that applies to a CI type, counting permits defined on the type
 * itself and on each type returned by the repository's GetParentsRecuresive call. For each of
 * those type ids it reads the direct permits and the inverse permits, flags the inverse ones, and
 * merges both into one list. Each entity is then mapped to a DTO, and the nested type and
 * relation-type names are filled in using the caller's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationPermit.QueryHandlers;
/// <summary>
/// Handles the retrieval of CI relation permits for a CI type, including derived permits by type hierarchy
/// </summary>
public class GetCIRelationDerivedPermitsQueryHandler(DAOContext daoContext, IMapper mapper) : IRequestHandler<GetCIRelationDerivedPermitsQuery, ICommandResult>
{
    public async Task<ICommandResult> Handle(GetCIRelationDerivedPermitsQuery request, CancellationToken cancellationToken)
    {
        #region Datahandling
        // A With of null counts as false, so nothing is added. When a navigation is requested, its
        // Name.Entries path (and InverseName.Entries for the relation type) is added so the
        // translation step at the end has the entries to read from.
        if (request.With?.Contains("ChildConfigurationItemType") ?? false)
        {
            request.AddWith("ChildConfigurationItemType.Name.Entries");
        }
        if (request.With?.Contains("ParentConfigurationItemType") ?? false)
        {
            request.AddWith("ParentConfigurationItemType.Name.Entries");
        }
        if (request.With?.Contains("ConfigurationItemRelationType") ?? false)
        {
            request.AddWith("ConfigurationItemRelationType.Name.Entries");
            request.AddWith("ConfigurationItemRelationType.InverseName.Entries");
        }
        #endregion
        // Collects results across all types in the hierarchy, in loop order: direct permits first,
        // then inverse permits, for each type id.
        var allPermits = new List<Domain.Entities.CMDB.Relations.CIRelationPermit>();

        //Get base types for the derived types to be included in the query
        var baseTypeIds = daoContext.AssetCITypesRepository.GetParentsRecuresive(request.CITypeId).Data.Select(t => t.Id).ToList();
        
        // The requested type goes last, after its parents. For a type C with parents B and A the
        // list holds three ids, and the loop makes six repository calls.
        baseTypeIds.Add(request.CITypeId); //Add the requested CI type itself to the list of types to check for derived permits

        foreach (var baseTypeId in baseTypeIds)
        {
            // The request is passed to the repository unchanged, so the With paths added above
            // apply to every call.
            var result = await daoContext.CIRelationPermitRepository.GetAllForCITypeAsync(baseTypeId, request);
            allPermits.AddRange(result.Data);

            var resultInverse = await daoContext.CIRelationPermitRepository.GetAllInverseForCITypeAsync(baseTypeId, request);
            // Only inverse results are flagged here, which lets consumers of the merged list tell
            // the two directions apart. Direct results keep whatever value the repository set.
            resultInverse.Data.ForEach(item=>item.IsInverse=true);
            allPermits.AddRange(resultInverse.Data);
        }

        
        // Wraps the merged list so the Convert call can map it into a CommandResult.
        var dataAccessResult = new DataAccessResult<Domain.Entities.CMDB.Relations.CIRelationPermit>(allPermits);

        var command = new CommandResult(dataAccessResult.Convert(x =>
        {
            var dto = mapper.Map<CIRelationPermitDto>(x);

           
            // Each nested DTO is checked before use, since a navigation that was not requested
            // through With can be null after mapping. A null Name or Description gives a null
            // translated text.
            if (dto.ParentCIType != null)
            {
                dto.ParentCIType.NameTranslated = dto.ParentCIType?.Name?.GetTextOrDefault(daoContext.UserLanguage);
                dto.ParentCIType.DescriptionTranslated = dto.ParentCIType?.Description?.GetTextOrDefault(daoContext.UserLanguage);

            }

            if (dto.ChildCIType != null)
            {
                dto.ChildCIType.NameTranslated = dto.ChildCIType?.Name?.GetTextOrDefault(daoContext.UserLanguage);
                dto.ChildCIType.DescriptionTranslated = dto.ChildCIType?.Description?.GetTextOrDefault(daoContext.UserLanguage);
            }
            if (dto.RelationType != null)
            {
                // GetTextOrDefault is given daoContext.UserLanguage, so every translated field
                // follows the language of the current context.
                dto.RelationType.NameTranslated = dto.RelationType.Name?.GetTextOrDefault(daoContext.UserLanguage);
                dto.RelationType.InverseNameTranslated = dto.RelationType?.InverseName?.GetTextOrDefault(daoContext.UserLanguage);
            }
            return dto;
        }));
        return command;
    }
}
