/*
 * Starts the web console: sets the default thread culture, assembles configuration, and registers
 * services through Startup, the API client and MVC. It then builds the request pipeline and runs
 * the app. Order matters in both phases: later configuration sources override earlier keys, and
 * middleware added later runs inside middleware added earlier.
 */
using Pelbefen.Web.ApiClient;
using Pelbefen.Web.ApiClient.Extensions;
using Pelbefen.Web.Console;
using System.Net;

var invariantCulture = System.Globalization.CultureInfo.InvariantCulture;
// The culture keeps the invariant name; its second argument, the user-override flag, is the result
// of comparing the invariant short date pattern with the given pattern.
var culture = new System.Globalization.CultureInfo(invariantCulture.Name, invariantCulture.DateTimeFormat.ShortDatePattern == "MM.dd.y");
// Set as the default for every thread, so parsing and formatting on request threads use this
// culture.
System.Globalization.CultureInfo.DefaultThreadCurrentCulture = culture;
System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = culture;

ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;
var builder = WebApplication.CreateBuilder(args);
// Later sources win on duplicate keys: environment variables override user secrets, which override
// appsettings.Local.json. Both of those sources are optional, so the app starts without them.
builder.Configuration.AddJsonFile("appsettings.Local.json", optional: true, reloadOnChange: true);
builder.Configuration.AddUserSecrets<Program>(optional: true);

builder.Configuration.AddEnvironmentVariables();

Startup startup = new Startup(builder.Configuration, builder.Environment);
startup.ConfigureServices(builder.Services);

// The API client's base address comes from the ApiClientBaseAddress configuration key.
builder.Services.AddPelbefenWebApiClient(builder.Configuration["ApiClientBaseAddress"]!);
builder.Services.AddControllersWithViews(options =>
{
    var modelValidation = options.ModelBindingMessageProvider;
    // Replaces the model binding message for a null value on a required field with the value
    // followed by "value is required!".
    modelValidation.SetValueMustNotBeNullAccessor(value => $"{value} value is required!");
}).AddRazorRuntimeCompilation();

var app = builder.Build();

// Configure the HTTP request pipeline.
// Ahead of Startup's pipeline, so that a re-executed request goes through its routing and authorization.
if (!app.Environment.IsDevelopment())
{
    app.UseExceptionHandler("/Home/Error");
    app.UseStatusCodePagesWithReExecute("/Home/Error", "?code={0}");
    // The default HSTS value is 30 days. You may want to change this for production scenarios, see https://aka.ms/aspnetcore-hsts.
    app.UseHsts();
}
startup.Configure(app, app.Environment, app.Services.GetRequiredService<ILogger<Startup>>());
// Registered after Startup's pipeline, so it only catches ApiError exceptions from middleware and
// endpoints added after this point.
app.UseMiddleware<ErrorProcessorMiddleware>();
RouteBuilder routeBuilder = new RouteBuilder(app);
routeBuilder.Build();
app.Run();

namespace Pelbefen.Web.Console
{
    public partial class Program
    {
    }
}
