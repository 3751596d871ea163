/*
 * Encrypts or decrypts the passwords stored in appsettings.json in the project data directory,
 * once, when the worker starts. A system configuration flag picks the direction. Every property
 * under connectionStrings and the Kestrel HTTPS certificate password go through Encrypt or
 * Decrypt, and each call reports whether it changed the JSON. The file is rewritten only if at
 * least one property changed. Encrypted values carry the EncryptionPrefix marker, which is how
 * both directions tell whether a password is already encrypted. OnStopAsync waits on a completion
 * source that the start logic completes in its finally block.
 */
using Microsoft.AspNetCore.Localization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities;
using Pelbefen.DataAccess.Entities.Contexts;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain;
using Pelbefen.Domain.Entities;
using Pelbefen.Domain.Entities.Audits;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Shared;
using Pelbefen.Shared.WorkSchedules;
using Pelbefen.Utilities;
using Pelbefen.Web.API.Helpers;
// MSSQL+Newtonsoft.Json is highly incompatible with nullable C12, so we must strip nullable safety for its use.
#pragma warning disable nullable

using System.Data.SqlClient;
using Npgsql;
using System.IO;
using System.Threading.Tasks;

namespace Pelbefen.Web.API.Services
{
    using Path = System.IO.Path; // the global alias names Pelbefen.Shared.Path
    public class AppSettingsEncryptorService : HostedService
    {
        /// <summary>
        /// Marker written in front of the ciphertext. Finding it anywhere inside a password counts
        /// as already encrypted.
        /// </summary>
        private const string EncryptionPrefix = "[Encrypted]";
        private const string EncryptionKey = "<certificate-password-key>";

        private readonly DAOContextFactory contextFactory;
        private readonly IHostApplicationLifetime applicationLifetime;
        private readonly IServiceProvider serviceProvider;
        private readonly IConfiguration configuration;

        /// <summary>
        /// Completed in the finally block of OnStartAsync, which also runs on the early return when
        /// connectionStrings is missing.
        /// </summary>
        private readonly TaskCompletionSource<object> completion;
        
        private readonly string confPath;
        private readonly BravinexCryptoService cryptoService;

        // Hardcoded is done because json config allows dashes: ("Kestrel": {"Endpoints": {"Http": {"Certificate": { "Password" : "value"}}}})
        // Example of possible usage of dashes would be "Key": { "Sub-key" : "value", "Key" : "value2" }, inside UI builder there's no way to use dashes... 
        // so the best thing we can do is hardcode key paths... also inside json-path queries the only aid is that you can use asteriks: "Key.*.Sub-key" -> similar to wildcards
        private readonly string kestrelPasswordPath = "Kestrel.Endpoints.Https.Certificate.Password";

        public AppSettingsEncryptorService(DAOContextFactory contextFactory, ILogger<AppSettingsEncryptorService> logger, IHostApplicationLifetime applicationLifetime, IServiceProvider serviceProvider, IConfiguration configuration, IBackgroundWorkerSignaler workManager)
            : base(WorkerType.AppSettingsEncryptor, workManager, "App settings encryptor", logger)
        {
            this.contextFactory = contextFactory;
            this.applicationLifetime = applicationLifetime;
            this.serviceProvider = serviceProvider;
            this.configuration = configuration;
            this.completion = new TaskCompletionSource<object>();

            // Resolved once at construction, so the same path is both read and written.
            this.confPath = Path.Combine(Program.ProjectDataDirectory, "appsettings.json");
            this.cryptoService = new BravinexCryptoService(null, null);
        }

        protected override async Task OnStartAsync(CancellationToken cancellationToken)
        {
            logger.LogInformation("App settings encryptor started");

            using SystemDAOContext systemContext = contextFactory.CreateContextForSystem();
            // When this is false, every marked password is decrypted back to plain text instead of
            // being left as it is.
            bool shouldEncrypt = await systemContext.Configuration.GetBoolValue(ConfigurationKey.SecurityConfigurationFileEncryptPasswords, false);
            logger.LogInformation($"App settings encrypt password: {shouldEncrypt}");

            try
            {
                JObject json = JsonConvert.DeserializeObject(File.ReadAllText(confPath)) as JObject;

                JToken? connectionStrings = json["connectionStrings"];
                bool hasChanges = false;
                // A missing connectionStrings section ends the pass before the Kestrel password is
                // looked at, and nothing is written.
                if (connectionStrings == null)
                {
                    logger.LogInformation("Connection string not found in appsettings, skiping...");
                    return;
                }

                // Connection Strings
                foreach(JToken strConnection in connectionStrings)
                {
                    // Each child is cast to JProperty, so connectionStrings must be a JSON object.
                    // Any other shape throws here, the outer catch handles it, and no file is
                    // written.
                    JProperty conn = (JProperty)strConnection;
                    if(shouldEncrypt)
                    {
                        // The |= keeps hasChanges true once any property has changed. The continue
                        // skips the Decrypt call below.
                        hasChanges |= Encrypt(conn);
                        continue;
                    }
                    hasChanges |= Decrypt(conn);
                }

                // Kestrel path
                JProperty kestrelPwdProp = json.SelectToken(kestrelPasswordPath)?.Parent as JProperty;
                // SelectToken returns the value token, so its Parent is the JProperty that Encrypt
                // and Decrypt rewrite. A missing path leaves this null and skips the step. The
                // property is named Password, so it takes the plain-value branch in both methods.
                if(kestrelPwdProp != null)
                {
                    if (shouldEncrypt)
                    {
                        hasChanges |= Encrypt(kestrelPwdProp);
                    }
                    else
                    {
                        hasChanges |= Decrypt(kestrelPwdProp);
                    }
                }
                
                if(hasChanges)
                {
                    try
                    {
                        logger.LogInformation("Detected changes, updating app settings file");
                        // JObject.ToString writes the whole document indented, so the file's
                        // original formatting is not kept.
                        File.WriteAllText(confPath, json.ToString());
                    } 
                    catch (Exception ex)
                    {
                        logger.LogError(ex, "Failed to updated appsettings file, I/O problem");
                    }
                }
                else
                {
                    logger.LogInformation("Appsettings file won't be updated, no changes detected");
                }
            } 
            catch (Exception ex)
            {
                logger.LogError(ex, "App settings encryptor failed");
            }
            finally
            {
                completion.TrySetResult(true); // Do not crash or completely stop the server because of malformed appsettings
            }
        }

        /// <summary>
        /// Encrypts the password in one property and returns true only when the property value was
        /// changed. The property name picks the branch: exactly MSSQL is parsed as a SQL Server
        /// connection string, "password" in any casing as a plain value, and any other name as a
        /// PostgreSQL connection string. Example: MSSQL with Server=s;Password=abc is rebuilt with
        /// Password set to [Encrypted] followed by the AES128_Encrypt output for abc. Passwords
        /// that are already marked, empty or whitespace return false.
        /// </summary>
        private bool Encrypt(JProperty property)
        {
            if (property.Name == "MSSQL")
            {
                var builder = new SqlConnectionStringBuilder(property.Value.ToString());
                if (builder.Password?.Contains(EncryptionPrefix) != true)
                {
                    var encrypted = Cryptography.AES128_Encrypt(builder.Password, EncryptionKey);
                    if(!string.IsNullOrWhiteSpace(builder.Password))
                    {
                        builder.Password = EncryptionPrefix + encrypted;
                        // The whole value is regenerated from the builder rather than patched, so
                        // the rest of the connection string also passes through the builder's
                        // formatting.
                        property.Value = builder.ToString();
                        return true;
                    }
                }
            }
            else if (property.Name.ToLower() != "password")
            {
                // A connection string that Npgsql's builder cannot parse throws here. That ends
                // the whole pass in the outer catch.
                var builder = new NpgsqlConnectionStringBuilder(property.Value.ToString());
                if (builder.Password?.Contains(EncryptionPrefix) != true)
                {
                    var encrypted = Cryptography.AES128_Encrypt(builder.Password, EncryptionKey);
                    if (!string.IsNullOrWhiteSpace(builder.Password))
                    {
                        builder.Password = EncryptionPrefix + encrypted;
                        property.Value = builder.ToString();
                        return true;
                    }
                }
            } 
            else
            {
                var value = property.Value?.ToString();
                if (value?.Contains(EncryptionPrefix)!=true)
                {
                    var encrypted = Cryptography.AES128_Encrypt(value, EncryptionKey);
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        property.Value = EncryptionPrefix + encrypted;
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reverses Encrypt using the same three branches chosen by property name, and acts only
        /// when the password contains the marker. Every occurrence of the marker is removed and the
        /// rest is decrypted with the same key, so [Encrypted]X is decrypted from X. Unmarked
        /// passwords are left alone and return false.
        /// </summary>
        private bool Decrypt(JProperty property)
        {
            if (property.Name == "MSSQL")
            {
                var builder = new SqlConnectionStringBuilder(property.Value.ToString());
                if (builder.Password?.Contains(EncryptionPrefix) == true)
                {
                    builder.Password = builder.Password.Replace(EncryptionPrefix, "");
                    builder.Password = Cryptography.AES128_Decrypt(builder.Password, EncryptionKey);
                    property.Value = builder.ToString();
                    return true;
                }
            }
            else if (property.Name.ToLower() != "password")
            {
                var builder = new NpgsqlConnectionStringBuilder(property.Value.ToString());
                if (builder.Password?.Contains(EncryptionPrefix) == true)
                {
                    builder.Password = builder.Password.Replace(EncryptionPrefix, "");
                    builder.Password = Cryptography.AES128_Decrypt(builder.Password, EncryptionKey);
                    property.Value = builder.ToString();
                    return true;
                }
            } 
            else
            {
                var value = property.Value?.ToString();
                if (value?.Contains(EncryptionPrefix) == true)
                {
                    property.Value = property.Value.ToString().Replace(EncryptionPrefix, "");
                    property.Value = Cryptography.AES128_Decrypt(property.Value.ToString(), EncryptionKey);
                    return true;
                }
            }
            return false;
        }

        protected override Task OnStopAsync(CancellationToken cancellationToken)
        {
            // Stopping waits for the one-time start pass to finish and cancels nothing itself.
            return completion.Task;
        }
    }
}
