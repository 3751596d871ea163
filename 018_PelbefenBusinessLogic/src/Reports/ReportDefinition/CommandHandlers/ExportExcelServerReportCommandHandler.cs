/*
 * Exports a stored report definition to an Excel file on the server. Handle builds a
 * ReportDefinitionService from the injected dependencies on each call. It asks that service for an
 * Excel export of the definition named by the command id, with filters included, and wraps the
 * file in a command result. A null file becomes an InternalServerError result with no data;
 * otherwise the file is returned as a one-item list with status OK.
 */
using AutoMapper;
using MediatR;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Logging;
using Pelbefen.BusinessLogic.Common.Commands;
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.BusinessLogic.Services.Common.Reports;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Web.DTO.Reports.ReportDefinition.Commands;
using Pelbefen.BusinessLogic.Common;
using Pelbefen.Web.DTO.Common.Commands;
using Utilities = Pelbefen.Utilities;
using Pelbefen.Domain.Entities;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.Extensions.DependencyInjection;

namespace Pelbefen.BusinessLogic.Reports.ReportDefinition.CommandHandlers
{
  public class ExportExcelServerReportCommandHandler : IRequestHandler<ExportExcelServerReportCommand, ICommandResult>
  {
    private DAOContext _context;
    private ILogger<ExportExcelServerReportCommandHandler> _logger;
    private ICallingUserService _userService;
    private IStringLocalizer<SharedResource> _sharedLocalizer;
    private IMapper _mapper;
    /// <summary>
    /// The provider is only passed on to the report service, which receives every injected
    /// dependency.
    /// </summary>
    private readonly IServiceProvider _serviceProvider;

    public ExportExcelServerReportCommandHandler(DAOContext context, ILogger<ExportExcelServerReportCommandHandler> logger, ICallingUserService userService, IStringLocalizer<SharedResource> sharedLocalizer, IMapper mapper, IServiceProvider serviceProvider)
    {
      _context = context;
      _logger = logger;
      _userService = userService;
      _sharedLocalizer = sharedLocalizer;
      _mapper = mapper;
      _serviceProvider = serviceProvider;
    }

    public async Task<ICommandResult> Handle(ExportExcelServerReportCommand request, CancellationToken cancellationToken)
    {
      // A new service is built per request, so no state is kept between exports beyond the
      // injected context.
      var repService = new ReportDefinitionService(_context, this._userService, this._sharedLocalizer, this._serviceProvider, this._mapper, this._logger);
      var resource = await repService.GenerateExcelReport(request.Id, new ExcelExportOptions()
      {
        IncludeFilters = true,
      });

      // A null result is the only failure this handler checks for.
      if (resource == null)
      {
        return new CommandResult(Utilities.ResultStatus.InternalServerError);
      }

      // The client receives the exported file as the single entry of Data.
      return new CommandResult()
      {
        Data = new List<FileResource>() { resource },
        CommandStatus = Utilities.ResultStatus.OK,
      };

    }
  }
}
