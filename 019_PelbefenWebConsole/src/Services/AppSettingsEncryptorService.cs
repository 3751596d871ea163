/*
 * Decides at startup whether the Kestrel HTTPS certificate password in the project's
 * appsettings.json is stored encrypted or as plain text, and rewrites that one value to match.
 * StartAsync launches ProcessAppSettings without awaiting it, so host startup does not wait on the
 * API. StopAsync returns the same task, so shutdown waits for it to finish. ProcessAppSettings
 * first polls the API for the encrypt-or-decrypt setting, retrying on failure. It then edits the
 * parsed JSON tree and writes the file back only when the value's state has to change.
 */
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System.Threading;
using System.Threading.Tasks;
using System.IO;
using JsonConverter = Newtonsoft.Json.JsonConvert;
using JObject = Newtonsoft.Json.Linq.JObject;
using System;
using JArray = Newtonsoft.Json.Linq.JArray;
using JProperty = Newtonsoft.Json.Linq.JProperty;
using JToken = Newtonsoft.Json.Linq.JToken;
using Microsoft.Extensions.DependencyInjection;
using Pelbefen.Utilities;
using Pelbefen.Web.ApiClient;

namespace Pelbefen.Web.Console.Services
{
    public class AppSettingsEncryptorService : IHostedService
    {
        /// <summary>
        /// Task of the running ProcessAppSettings call; StartAsync sets it and StopAsync returns
        /// it.
        /// </summary>
        private Task worker;

        private readonly IServiceProvider serviceProvider;
        private readonly ILogger<AppSettingsEncryptorService> logger;

        private readonly string confPath;

        public AppSettingsEncryptorService(IServiceProvider serviceProvider, ILogger<AppSettingsEncryptorService> logger)
        {
            this.serviceProvider = serviceProvider;
            this.logger = logger;
            // Resolved once per instance; every read and write in ProcessAppSettings uses this
            // path.
            confPath = Path.Combine(Program.ProjectDataDirectory, @"appsettings.json");
        }

        public Task StartAsync(CancellationToken cancellationToken)
        {
            worker = ProcessAppSettings(cancellationToken);

            return Task.CompletedTask;
        }

        public Task StopAsync(CancellationToken cancellationToken)
        {
            return worker;
        }

        public async Task ProcessAppSettings(CancellationToken cancellationToken)
        {
            // Allows at most 20 attempts with a 3 second pause after each failed one but the last,
            // which is 57 seconds of pauses before giving up, not counting the time the calls
            // take.
            var retries = 20;
            bool? encryptPasswords = null;
            Exception lastException = null;

            while (!cancellationToken.IsCancellationRequested && encryptPasswords == null && retries > 0)
            {
                try
                {
                    // A new scope per attempt gives each try a fresh ApiContext, and the
                    // one-minute timeout bounds each single call; after a successful call the
                    // break leaves the loop at once.
                    using (var scope = serviceProvider.CreateScope())
                    {
                        var apiContext = scope.ServiceProvider.GetRequiredService<ApiContext>();
                        apiContext.Configuration.SetTimeout(TimeSpan.FromMinutes(1));
                        encryptPasswords = await apiContext.Configuration.EncryptConfigurationFilePasswords(cancellationToken);
                        break;
                    }
                }
                catch (Exception e)
                {
                    lastException = e;
                }

                retries--;

                // There is no pause after the last failed attempt, and a cancel during a pause
                // ends the loop immediately.
                if (retries > 0)
                {
                    try
                    {
                        await Task.Delay(TimeSpan.FromSeconds(3), cancellationToken);
                    }
                    catch (OperationCanceledException)
                    {
                        break;
                    }
                }
            }

            // Null here means every attempt failed or the token was cancelled, so the file is left
            // untouched.
            if (encryptPasswords == null)
            {
                logger.LogError($"Certificate password encryption settings cannot be downloaded: {lastException.Message}.");
                return;
            }

            try
            {
                var configuration = System.IO.File.ReadAllText(confPath);

                var appsettings = JsonConverter.DeserializeObject(configuration) as JObject;

                var certPasswPath = ((JToken)appsettings).SelectToken("Kestrel.Endpoints.Https.Certificate.Password");

                // The path must end at a JSON property; if the setting is absent, nothing is
                // written.
                if (certPasswPath?.Parent is not JProperty certProperty)
                {
                    logger.LogInformation("Certificate password not found, skipping.");
                    return;
                }

                string certPassw;

                if ((bool)encryptPasswords)
                {
                    certPassw = certProperty.Value.ToString();
                    // The marker prefix makes this step idempotent: a value already marked is left
                    // as it is, so repeated starts never encrypt twice. For example, a plain value
                    // becomes "[Encrypted]" followed by the cipher text that
                    // Cryptography.AES128_Encrypt returns.
                    if (certPassw?.Contains("[Encrypted]") == false)
                    {
                        certPassw = "[Encrypted]" + Cryptography.AES128_Encrypt(certPassw, "REPLACE_WITH_ENCRYPTION_KEY");
                        certProperty.Value = certPassw;
                        // The whole file is rebuilt from the parsed tree using JObject's indented
                        // formatting, rather than patched in place.
                        System.IO.File.WriteAllText(confPath, appsettings.ToString());

                        logger.LogInformation("Certificate password encryption succedeed.");
                    }
                }
                else
                {
                    // decryption
                    certPassw = certProperty.Value.ToString();
                    // Only marked values are decrypted; Replace strips every occurrence of the
                    // marker before the rest is passed to Cryptography.AES128_Decrypt.
                    if (certPassw?.Contains("[Encrypted]") == true)
                    {
                        certPassw = certPassw.Replace("[Encrypted]", "");
                        certPassw = Cryptography.AES128_Decrypt(certPassw, "REPLACE_WITH_ENCRYPTION_KEY");
                        certProperty.Value = certPassw;
                        System.IO.File.WriteAllText(confPath, appsettings.ToString());

                        logger.LogInformation("Certificate password decryption succedeed.");
                    }
                }
            }
            catch (Exception e)
            {
                // Failures in reading, parsing, encrypting, decrypting or writing all end here and
                // are only logged.
                logger.LogError(e, $"Certificate password encryption error.");
            }
        }
    }
}
