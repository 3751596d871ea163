using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Dictionaries;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Data seeder responsible for initializing default dictionaries and general configurations in the database.
    /// </summary>
    public class InitialDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Seeds the database with initial dictionary definitions (e.g., computer case sizes) 
        /// and default system configurations (e.g., default application theme).
        /// </summary>
        /// <param name="context">The database context used for data access.</param>
        /// <returns>A task representing the asynchronous seeding operation.</returns>
        public async Task SeedDataAsync(DAOContext context)
        {
            // Each DictionaryValue gets its own fresh Guid. Only the definition carries
            // DralaDexId; the values sit in its Values list.
            DictionaryDefinition definition = new DictionaryDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Name = "Computer case size",
                Values = new List<DictionaryValue>()
                {
                    new DictionaryValue()
                    {
                        Id = Guid.NewGuid(),
                        Value = "Small"
                    },
                    new DictionaryValue()
                    {
                        Id = Guid.NewGuid(),
                        Value = "Medium"
                    },
                    new DictionaryValue()
                    {
                        Id = Guid.NewGuid(),
                        Value = "Big"
                    },
                }
            };
            await context.DictionaryDefinitionRepository.AddAsync(definition);


            var configuration = new Configuration()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Key = ConfigurationKey.Theme,
                Value = "PelbefenDefaultTheme"
            };
            await context.Configuration.AddAsync(configuration);

            var configurationAllowedFileContentTypes = new Configuration()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,

                Key = ConfigurationKey.AttachmentAllowedFileContentTypes,
                Value = "text/plain;text/csv;text/markdown;text/css;text/*xml;image/*;audio/*;video/*;application/json;application/xml;application/pdf;application/zip;application/gzip;application/x-tar;application/*xml;application/*json;application/msword;application/vnd.openxmlformats-officedocument.wordprocessingml.document;application/vnd.ms-excel;application/vnd.openxmlformats-officedocument.spreadsheetml.sheet;application/vnd.ms-powerpoint;application/vnd.openxmlformats-officedocument.presentationml.presentation"
            };
            await context.Configuration.AddAsync(configurationAllowedFileContentTypes);

            // The dictionary and both configuration rows are saved in one commit. If it fails,
            // none of them is stored.
            await context.CommitAsync();
        }

    }
}
