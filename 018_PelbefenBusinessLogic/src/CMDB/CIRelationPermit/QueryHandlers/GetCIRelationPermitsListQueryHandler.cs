/*
 * Lists CI relation permits and picks one of three repository queries based on the request's
 * filters. It first widens the requested includes so translation entries load with each
 * navigation. A CI type id merges that type's direct permits with its inverse ones and flags the
 * inverse ones. A relation type id filters by that type, and otherwise every permit is read. Each
 * entity becomes a DTO whose parent, child and relation type texts are translated into the
 * context's user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Helpers;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.CMDB.Attributes;
using Pelbefen.Domain.Entities.CMDB.Relations;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit;
using Pelbefen.Web.DTO.CMDB.CIRelationPermit.Queries;
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.BusinessLogic.CMDB.CIRelationPermit.QueryHandlers
{
    /// <summary>
    /// Handles retrieving a list of CIRelationPermit records based on queries.
    /// </summary>
    public class GetCIRelationPermitsListQueryHandler : GetListQueryHandler<GetCIRelationPermitsListQuery, Domain.Entities.CMDB.Relations.CIRelationPermit>
    {
        public GetCIRelationPermitsListQueryHandler(DAOContext context, IMapper mapper) 
            : base(context, mapper)
        {
        }

        /// <summary>
        /// Returns the repository used to retrieve CIRelationPermit records for this request.
        /// </summary>
        protected override IReadDAORepository<Domain.Entities.CMDB.Relations.CIRelationPermit> GetReadDAORepository()
        {
            return _context.CIRelationPermitRepository;
        }

        /// <summary>
        /// Handles the request to retrieve CIRelationPermit records.
        /// Overrides the default behavior to include the translated names of the parent and child CI types and of the relation type.
        /// </summary>
        public override async Task<ICommandResult> Handle(GetCIRelationPermitsListQuery request, CancellationToken cancellationToken)
        {
            // These extra includes are added only for navigations the caller already requested, so
            // the Name entries load alongside the type they belong to.
            if (request.With?.Contains("ChildConfigurationItemType") == true)
            {
                request.AddWith("ChildConfigurationItemType.Name.Entries");
            }
            if (request.With?.Contains("ParentConfigurationItemType") == true)
            {
                request.AddWith("ParentConfigurationItemType.Name.Entries");                
            }
            // The relation type needs both its Name and InverseName entries, matching the two
            // translated fields filled in below.
            if (request.With?.Contains("ConfigurationItemRelationType") == true)
            {
                request.AddWith("ConfigurationItemRelationType.Name.Entries");
                request.AddWith("ConfigurationItemRelationType.InverseName.Entries");
            }
            DataAccessResult<Domain.Entities.CMDB.Relations.CIRelationPermit> dataAccessResult = null;
            // ciTypeId is tested first, so when both filters are set the ciRelationType filter is
            // ignored.
            if (request.ciTypeId != null)
            {
                dataAccessResult = await _context.CIRelationPermitRepository.GetAllForCITypeAsync((Guid)request.ciTypeId, request);
                var inverseResult = await _context.CIRelationPermitRepository.GetAllInverseForCITypeAsync((Guid)request.ciTypeId, request);
                // Inverse rows are flagged and then appended after the direct rows in the first
                // result's list. For example, 3 direct and 2 inverse permits give 5 items, with
                // the last 2 marked IsInverse.
                inverseResult.Data.ForEach(item => item.IsInverse = true);
                dataAccessResult.Data.AddRange(inverseResult.Data);
            }
            else if (request.ciRelationType != null)
            {
                dataAccessResult = await _context.CIRelationPermitRepository.GetAllForCIRelationTypeAsync((Guid)request.ciRelationType, request);
            }
            else
            {
                // With neither filter set, the base read repository's GetAllAsync is used with the
                // request's own query options.
                dataAccessResult = await GetReadDAORepository().GetAllAsync(request);
            }
            return new CommandResult(dataAccessResult.Convert(x =>
            {
                var result = mapper.Map<CIRelationPermitDto>(x);
                // Each navigation is null-checked because a DTO may lack a parent type, child type
                // or relation type, for example when it was not included.
                if (result.ParentCIType != null)
                {
                    result.ParentCIType.NameTranslated = result.ParentCIType?.Name?.GetText(_context.UserLanguage);
                    result.ParentCIType.DescriptionTranslated = result.ParentCIType?.Description?.GetText(_context.UserLanguage);
                }
                if (result.ChildCIType != null)
                {
                    result.ChildCIType.NameTranslated = result.ChildCIType?.Name?.GetText(_context.UserLanguage);
                    result.ChildCIType.DescriptionTranslated = result.ChildCIType?.Description?.GetText(_context.UserLanguage);
                }
                if (result.RelationType != null)
                {
                    result.RelationType.NameTranslated = result.RelationType?.Name?.GetText(_context.UserLanguage);
                    result.RelationType.InverseNameTranslated = result.RelationType?.InverseName?.GetText(_context.UserLanguage);
                }
                return result;
            }));
        }
    }
}
