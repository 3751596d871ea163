global using Pelbefen.Web.API.Models;
global using Path = Pelbefen.Shared.Path;

using FastReport.Utils;
using Microsoft.AspNetCore;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.Shared;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Helpers;
using System.Text;

namespace Pelbefen.Web.API
{
    /// <summary>
    /// Entry point of the application.
    /// </summary>
    public class Program
    {
        private const string projectName = "Web.API";
        private const string defaultTlsCertificatePath = "[ProgramData]/certs/server.pfx";
        private const string certificatePathKey = "Kestrel:Endpoints:Https:Certificate:Path";
        public static string ProjectDataDirectory { get; } = Path.ProjectDataDirectory(projectName);
        public static string TempDirectory { get; } = System.IO.Path.Combine(ProjectDataDirectory, "temp");
        public static string ExecutableDirectory { get; } = AppContext.BaseDirectory;
        private static string InstallerIniPath => System.IO.Path.Combine(ExecutableDirectory, "installer.ini");
        private static string WebHostOptionsPath => Path.WebHostOptionsPath(projectName);

        public static WebHostOptions? Options { get; set; }

        /// <summary>
        /// Main entry point for launching the host with the specified configuration.
        /// </summary>
        /// <remarks>This method sets up the application's configuration, logging, and web host, then runs
        /// the host until shutdown. Log file locations and other settings are determined at runtime from the application
        /// configuration.</remarks>
        /// <param name="args">The command-line arguments supplied to the application. These are used to configure the web host and application
        /// settings.</param>
        /// <returns>A task that represents the asynchronous operation.</returns>
        public static async Task Main(string[] args)
        {
            // Registers the code page encodings so that legacy code pages can be resolved through
            // Encoding.GetEncoding.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Config.EnableScriptSecurity = true;
            // Must run before EnsureTlsCertificate, which reads appsettings.json from the data
            // directory and would fail if the file had not been copied there yet.
            CopyConfigurationToDataDirectory();
            EnsureTlsCertificate();

            // On first start a file with default WebHostOptions is written, so the following read
            // always finds a file.
            if (!File.Exists(WebHostOptionsPath))
            {
                File.WriteAllText(WebHostOptionsPath!, JsonConvert.SerializeObject(new WebHostOptions()));
            }
            Options = JsonConvert.DeserializeObject<WebHostOptions>(File.ReadAllText(WebHostOptionsPath!))!;
            // The logger stays null until the host is built, so a failure while building is
            // rethrown without being logged.
            ILogger<Program>? logger = null;
            try
            {
                var host = CreateHostBuilder(args).Build();
                logger = host.Services.GetService<ILogger<Program>>();
                host.Run();
            }
            catch (Exception ex)
            {
                logger?.LogError(ex, "An error occurred while running the host.");
                throw;
            }
        }

        /// <summary>
        /// Creates and configures the host builder for the web application, including logging, configuration, and
        /// Kestrel server options.
        /// </summary>
        /// <remarks>This method sets up the application with Windows service support, custom logging, and
        /// dynamic configuration loading. It also configures Kestrel with custom server options. Use this method
        /// as the entry point for initializing and building the web application host.</remarks>
        /// <param name="args">An array of command-line arguments to configure the host. These arguments are typically passed from the entry
        /// point of the application.</param>
        /// <returns>An <see cref="IHostBuilder"/> instance configured with default settings, logging, and Kestrel server options.
        /// This builder can be used to create and run the web host.</returns>
        public static IHostBuilder CreateHostBuilder(string[] args)
            => Host.CreateDefaultBuilder(args)
                .UseWindowsService()
                .ConfigureLogging((host, builder) => builder.AddFile(host.Configuration.GetSection("Logging")))
                .ConfigureAppConfiguration((confBuilder) =>
                {
                    if (File.Exists(InstallerIniPath) is true)
                    {
                        var installerConfig = new ConfigurationBuilder()
                        .AddIniFile(InstallerIniPath)
                        .Build();
                        // Only the InstallationLanguage value of the PELBEFEN section is taken
                        // over from installer.ini.
                        string? installationLanguage = installerConfig.GetSection("PELBEFEN").GetValue<string>("InstallationLanguage");
                        confBuilder.AddInMemoryCollection(new Dictionary<string, string?>
                        {
                            // Set the installation language of the application
                            { "InstallationLanguage", installationLanguage },
                        });
                    }
                    // ProjectData ist im Bundled mode leer. Daher müssen der KestrelServer hier rein hydriertwerden
                    confBuilder.SetBasePath(ProjectDataDirectory);
                    // Keeps log files under the data directory, e.g. "<data>/logs/log-{Date}.txt",
                    // whatever the working directory of the service is.
                    confBuilder.AddInMemoryCollection(new Dictionary<string, string?>
                    {
                        { "Logging:PathFormat", ProjectDataDirectory + "/logs/log-{Date}.txt" }
                    });
                    // Builds an intermediate configuration only to read the certificate values;
                    // sources added afterwards override earlier ones for the same key.
                    var cfg = confBuilder.Build();
                    var certPath = cfg[certificatePathKey];
                    // The path stays a placeholder in appsettings.json and is expanded here to the
                    // data directory for Kestrel.
                    if (certPath is not null && certPath.Contains("[ProgramData]", StringComparison.OrdinalIgnoreCase))
                    {
                        confBuilder.AddInMemoryCollection(new Dictionary<string, string?>
                        {
                            { certificatePathKey, ExpandProgramDataPath(certPath) }
                        });
                    }
                    // decrypt with static password if encrypted
                    var certPwdKey = "Kestrel:Endpoints:Https:Certificate:Password";
                    var certPwd = cfg.GetValue<string>(certPwdKey);
                    // A password carrying the "[Encrypted]" marker is stored as written by
                    // EnsureTlsCertificate; the marker is removed before decrypting, and plain
                    // passwords are passed through unchanged.
                    if (certPwd is not null && certPwd.Contains("[Encrypted]"))
                    {
                        certPwd = certPwd.Replace("[Encrypted]", "");
                        // use a static password to decrypt the certificate password
                        var staticPassword = "<certificate-password-key>";
                        certPwd = Cryptography.AES128_Decrypt(certPwd, staticPassword);
                        confBuilder.AddInMemoryCollection(new Dictionary<string, string?>
                        {
                            { certPwdKey, certPwd }
                        });
                    }
                })
                .ConfigureWebHostDefaults(webBuilder =>
                {
                    webBuilder.UseKestrel((kestrelOptions) =>
                    {
                        kestrelOptions.ConfigureEndpointDefaults(TrustedApiClientAddress.ConfigureEndpoint);
                        // 64 * 1024 = 65536 bytes for all request headers together.
                        kestrelOptions.Limits.MaxRequestHeadersTotalSize = 64 * 1024; // 64KB

                        kestrelOptions.ConfigureHttpsDefaults(httpsOptions =>
                        {
                            // Restricts HTTPS endpoints to TLS 1.2 and TLS 1.3.
                            httpsOptions.SslProtocols = System.Security.Authentication.SslProtocols.Tls12 | System.Security.Authentication.SslProtocols.Tls13;
                        });

                        // Omits the Server response header.
                        kestrelOptions.AddServerHeader = false;
                    });
                    webBuilder.UseStartup<Startup>();
                });

        /// <summary>
        /// Ensures the data directory exists and copies the shipped configuration files into it when missing.
        /// </summary>
        public static void CopyConfigurationToDataDirectory()
        {
            var settingsPath = System.IO.Path.Combine(ProjectDataDirectory, "appsettings.json");
            var developmentSettingsPath = System.IO.Path.Combine(ProjectDataDirectory, "appsettings.Development.json");
            var tempPath = System.IO.Path.Combine(ProjectDataDirectory, "temp");

            if (!Directory.Exists(ProjectDataDirectory))
            {
                Directory.CreateDirectory(ProjectDataDirectory);
            }
            if (!Directory.Exists(tempPath))
            {
                Directory.CreateDirectory(tempPath);
            }
            if (!File.Exists(settingsPath))
            {
                File.Copy(System.IO.Path.Combine(ExecutableDirectory, "appsettings.json"), settingsPath);
            }
            try
            {
                if (!File.Exists(developmentSettingsPath))
                {
                    File.Copy(System.IO.Path.Combine(ExecutableDirectory, "appsettings.Development.json"), developmentSettingsPath);
                }
            }
            catch
            {
                // the development settings are optional
            }
        }

        /// <summary>
        /// Creates the default TLS certificate when the configuration points to it and it does not exist yet,
        /// and stores its encrypted password in the configuration.
        /// </summary>
        private static void EnsureTlsCertificate()
        {
            var settingsPath = System.IO.Path.Combine(ProjectDataDirectory, "appsettings.json");
            var settings = JObject.Parse(File.ReadAllText(settingsPath));
            var certificate = settings.SelectToken("Kestrel.Endpoints.Https.Certificate") as JObject;
            // Only the default placeholder path triggers generation; a custom certificate path, or
            // no certificate section at all, leaves the settings untouched.
            if (certificate?.Value<string>("Path") != defaultTlsCertificatePath)
            {
                return;
            }
            var certificatePath = ExpandProgramDataPath(defaultTlsCertificatePath);
            // An existing certificate is never regenerated, so the stored password keeps matching
            // it.
            if (File.Exists(certificatePath))
            {
                return;
            }
            var certificatePassword = TlsCertificateGenerator.Create(certificatePath);
            // The same "[Encrypted]" prefix and key are expected by CreateHostBuilder when it
            // decrypts the password.
            certificate!["Password"] = "[Encrypted]" + Cryptography.AES128_Encrypt(certificatePassword, "<certificate-password-key>");
            File.WriteAllText(settingsPath, settings.ToString());
        }

        /// <summary>
        /// The placeholder is matched case-insensitively, e.g. "[programdata]/certs/server.pfx"
        /// becomes "&lt;data directory&gt;/certs/server.pfx".
        /// </summary>
        private static string ExpandProgramDataPath(string path)
            => path.Replace("[ProgramData]", ProjectDataDirectory, StringComparison.OrdinalIgnoreCase);
    }
}
