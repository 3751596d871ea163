/*
 * Reads a single service category and returns it as a ServiceCategoryDto with its texts translated
 * into the user's language. Handle asks for the translation entries to be loaded and queries by
 * id. It returns NotFound when nothing comes back and otherwise converts the result.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Utilities;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.QueryHandlers;

public class GetServiceCategoryQueryHandler : GetQueryHandler<GetServiceCategoryQuery, Domain.Entities.HelpDdesk.ServiceCategory>
{
    public GetServiceCategoryQueryHandler(DAOContext context, IMapper mapper) : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetReadDAORepository() => _context.ServiceCategoryRepository;

    public override async Task<ICommandResult> Handle(GetServiceCategoryQuery request, CancellationToken cancellationToken)
    {
        // These includes load the entries that GetText picks from below. They are added to the
        // request itself, which then serves as the data query.
        request.AddWith("Name.Entries");
        request.AddWith("Description.Entries");
        request.AddWith("FullPathName.Entries");

        var serviceCategoryResult = await GetReadDAORepository().GetAsync(request.Id, request);
        // The null check comes first, so Count is read only when a result exists.
        if (serviceCategoryResult == null || serviceCategoryResult.Data.Count == 0)
        {
            return new CommandResult(ResultStatus.NotFound);
        }

        var dtoCo = serviceCategoryResult.Convert(x =>
        {
            var dtoServiceCateory = mapper.Map<ServiceCategoryDto>(x);
            dtoServiceCateory.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            dtoServiceCateory.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
            // This replaces the mapped FullPathName with its translated text, or null when
            // FullPathName is missing.
            dtoServiceCateory.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
            return dtoServiceCateory;
        });

        return new CommandResult(dtoCo);
    }
}
