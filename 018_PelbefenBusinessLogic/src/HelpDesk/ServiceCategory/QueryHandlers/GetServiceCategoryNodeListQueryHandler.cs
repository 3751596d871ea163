/*
 * Lists the service categories under a parent node, filtered by the caller's service category
 * access levels. Each entity is mapped to a ServiceCategoryDto, and its name, description and full
 * path are resolved in the user's language. Each item is then flagged with whether it has child
 * categories.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory;
using Pelbefen.Web.DTO.HelpDesk.ServiceCategory.Queries;

namespace Pelbefen.BusinessLogic.HelpDesk.ServiceCategory.QueryHandlers;

public class GetServiceCategoryNodeListQueryHandler : GetListQueryHandler<GetServiceCategoryNodeListQuery, Domain.Entities.HelpDdesk.ServiceCategory>, IRequestHandler<GetServiceCategoryNodeListQuery, ICommandResult>
{
    private readonly UserConditionalGroupService conditionalGroupService;

    public GetServiceCategoryNodeListQueryHandler(DAOContext context, UserConditionalGroupService conditionalGroupService, IMapper mapper) : base(context, mapper)
    {
        this.conditionalGroupService = conditionalGroupService;
    }

    protected override IReadDAORepository<Domain.Entities.HelpDdesk.ServiceCategory> GetReadDAORepository() => _context.ServiceCategoryRepository;

    public override async Task<ICommandResult> Handle(GetServiceCategoryNodeListQuery request, CancellationToken cancellationToken)
    {
        var accessLevels = await conditionalGroupService.GetServiceCategoryDataAccessLevel();
        // The request is passed on as is, and the repository decides which parent's children to
        // return.
        var getResults = await _context.ServiceCategoryRepository.GetAllForParentAsync(accessLevels, request);
        var dtoResult = getResults.Convert(x =>
        {
            var dtoServiceCateory = mapper.Map<ServiceCategoryDto>(x);
            // A null Name leaves NameTranslated null instead of throwing; the same applies to
            // Description.
            dtoServiceCateory.NameTranslated = x.Name?.GetText(_context.UserLanguage);
            dtoServiceCateory.DescriptionTranslated = x.Description?.GetText(_context.UserLanguage);
            // This replaces the mapped FullPathName with its translated text.
            dtoServiceCateory.FullPathName = x.FullPathName?.GetText(_context.UserLanguage);
            return dtoServiceCateory;
        });
        // This issues one HasCategoryChildren query per listed item, after the conversion.
        foreach (var item in dtoResult.Data)
        {
            item.HasChilderen = await _context.ServiceCategoryRepository.HasCategoryChildren(item.Id);
        }
        return new CommandResult(dtoResult);
    }
}
