/*
 * Lists the report definitions the calling user may see. The query is widened to load each
 * definition's translated name. The user's report data access levels are fetched from the
 * conditional group service, and the repository filters by those levels, the caller's identity and
 * the requested module. Each entity is then mapped to a DTO carrying its name in the current user
 * language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Core.Services;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Domain.Entities.ReportDefinitions;
using Pelbefen.Utilities.DataQueries;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.QueryHandlers
{
  public class GetReportDefinitionListQueryHandler : GetListQueryHandler<GetReportDefinitionListQuery, Domain.Entities.ReportDefinitions.ReportDefinition>, IRequestHandler<GetReportDefinitionListQuery, ICommandResult>
  {
    private readonly ICallingUserService callingUserService;
    private readonly UserConditionalGroupService conditionalGroupService;

    public GetReportDefinitionListQueryHandler(DAOContext context, ICallingUserService callingUserService, UserConditionalGroupService conditionalGroupService, IMapper mapper)
        : base(context, mapper)
    {
      this.callingUserService = callingUserService;
      this.conditionalGroupService = conditionalGroupService;
    }

    protected override IReadDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition> GetReadDAORepository()
    {
      return _context.ReportDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(GetReportDefinitionListQuery request, CancellationToken cancellationToken)
    {
      request.AddWith(nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name));
      request.AddWith(nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name) + "." + nameof(Domain.Entities.ReportDefinitions.ReportDefinition.Name.Entries));
      // The access levels are read on each request and passed straight to the repository, which
      // does the filtering.
      List<ReportDataAccessLevel> ReportDataAccessLevel = await conditionalGroupService.GetReportDataAccessLevel();
      // IdentityId.Value throws when the caller has no identity.
      var result = (await _context.ReportDefinitionRepository.GetAllForUserAsync(ReportDataAccessLevel, callingUserService.IdentityId.Value, request.Module, request));
      var mappedResult = result.Convert(x =>
      {
        var dto = mapper.Map<ReportDefinitionDto>(x);
        // A definition without a Name gets a null NameTranslated instead of an error.
        dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
        return dto;
      });
      return new CommandResult(mappedResult);
    }
  }
}
