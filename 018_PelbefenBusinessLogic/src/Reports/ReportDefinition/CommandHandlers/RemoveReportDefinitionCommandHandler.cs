/*
 * Deletes a report definition. The generic delete handler supplies the whole delete flow; this
 * class only points it at the report definition repository held by the shared context.
 */
using AutoMapper;
using Pelbefen.BusinessLogic.Common.Handlers;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.Domain.Entities.AccessLevels;
using Pelbefen.Domain.Entities.AccessLevels.Levels;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.CommandHandlers
{
  public class RemoveReportDefinitionCommandHandler : DeleteCommandHandler<RemoveReportDefinitionCommand, Domain.Entities.ReportDefinitions.ReportDefinition>
  {
    public RemoveReportDefinitionCommandHandler(DAOContext context, IMapper mapper)
        : base(context, mapper)
    { }

    /// <summary>
    /// The base handler removes the entity from the repository returned here.
    /// </summary>
    protected override ICRUDDAORepository<Domain.Entities.ReportDefinitions.ReportDefinition> GetCRUDDAORepository()
    {
      return _context.ReportDefinitionRepository;
    }
  }
}
