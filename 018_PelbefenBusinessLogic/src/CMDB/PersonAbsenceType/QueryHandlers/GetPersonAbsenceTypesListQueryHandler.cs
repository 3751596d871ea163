/*
 * Lists person absence types as DTOs with translated names and descriptions. Before loading, the
 * query is widened with the Entries of Name and Description, and the data access levels for
 * absence types are fetched from UserConditionalGroupService. Both go to GetAllAsync, and each
 * returned entity is mapped and given text in the user's language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.CMDB.PersonAbsenceType.Queries;
using Pelbefen.Web.DTO.Common.Commands;
using System.Threading;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.CMDB.PersonAbsenceType.QueryHandlers;

public class GetPersonAbsenceTypesListQueryHandler(DAOContext context, IMapper mapper, UserConditionalGroupService conditionalGroupService)
    : GetListQueryHandler<GetPersonAbsenceTypesListQuery, Domain.Entities.PersonAbsences.PersonAbsenceType>(context, mapper),
        IRequestHandler<GetPersonAbsenceTypesListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService conditionalGroupService = conditionalGroupService;

    protected override IReadDAORepository<Domain.Entities.PersonAbsences.PersonAbsenceType> GetReadDAORepository()
    {
        return context.PersonAbsenceTypeRepository;
    }

    public override async Task<ICommandResult> Handle(GetPersonAbsenceTypesListQuery request, CancellationToken cancellationToken)
    {
        request.AddWith(nameof(Domain.Entities.PersonAbsences.PersonAbsenceType.Name) + ".Entries");
        request.AddWith(nameof(Domain.Entities.PersonAbsences.PersonAbsenceType.Description) + ".Entries");
        // The levels are requested with forSelection set to false and are passed together with the
        // query to GetAllAsync.
        var dalList = await conditionalGroupService.GetAbsenceTypeDataAccessLevel(forSelection: false);

        var e = await context.PersonAbsenceTypeRepository.GetAllAsync(request, dalList);

        return new CommandResult(e.Convert(x =>
        {
            var dto = mapper.Map<Web.DTO.Core.PersonAbsenceType.PersonAbsenceTypeDto>(x);
            // The null-conditional calls leave NameTranslated or DescriptionTranslated null,
            // rather than throwing, when the entity has no Name or Description.
            dto.NameTranslated = x.Name?.GetText(context.UserLanguage);
            dto.DescriptionTranslated = x.Description?.GetText(context.UserLanguage);

            return dto;
        }
        ));
    }
}
