namespace Pelbefen.Web.Console.Services;

// Registered by Startup (services.AddSingleton<IReportGeneratorService, ReportGeneratorService>()); nothing in the program calls a member of it yet.
public interface IReportGeneratorService
{
}
