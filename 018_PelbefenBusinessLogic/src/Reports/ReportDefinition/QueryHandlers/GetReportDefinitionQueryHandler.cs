/*
 * Reads a single report definition by id through the generic get handler's repository, loading its
 * name and translation entries. The result is mapped to a DTO whose NameTranslated holds the name
 * in the current user language.
 */
using AutoMapper;
using MediatR;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Pelbefen.Web.DTO.Reports.ReportDefinition;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Queries;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.QueryHandlers
{
  public class GetReportDefinitionQueryHandler : GetQueryHandler<GetReportDefinitionQuery, Domain.Entities.ReportDefinitions.ReportDefinition>
  {
    public GetReportDefinitionQueryHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    {
    }

    protected override IReadDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition> GetReadDAORepository()
    {
      return _context.ReportDefinitionRepository;
    }

    public override async Task<ICommandResult> Handle(GetReportDefinitionQuery request, CancellationToken cancellationToken)
    {
      var dao = GetReadDAORepository();

      // The translation entries are loaded so GetText has texts to choose from; these strings
      // match the property names other handlers pass through nameof.
      request.AddWith("Name");
      request.AddWith("Name.Entries");
      
      var result = (await dao.GetAsync(request.Id, request));
      // Convert maps each loaded entity; a definition without a Name gets a null NameTranslated.
      var mappedResult = result.Convert(x =>
      {
        var dto = mapper.Map<ReportDefinitionDto>(x);
        dto.NameTranslated = x.Name?.GetText(_context.UserLanguage);
        return dto;
      });
      return new CommandResult(mappedResult);
    }
  }
}
