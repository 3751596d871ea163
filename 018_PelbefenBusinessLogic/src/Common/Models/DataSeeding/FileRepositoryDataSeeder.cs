/*
 * Adds a disk file repository with a localized name and a configuration entry that turns on saving
 * file resources on disk, then commits both together.
 */
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Configurations;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Shared;
 
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

internal class FileRepositoryDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var langCode = context.UserLanguage;

        var transl1 = langCode switch
        {
            LanguageCode.EN_US => "Location of files on disk",
            LanguageCode.PL_PL => "Lokalizacja plików na dysku",
            LanguageCode.DE_DE => "Speicherort der Dateien auf der Festplatte",
            _ => ""
        };

        // The settings are a JSON object whose Path starts with the [ProgramDataDirectory] token
        // followed by FileResources. Any language other than EN_US, PL_PL or DE_DE gives an empty
        // name.
        var diskRepository = new FileRepository(transl1, "{\"Path\":\"[ProgramDataDirectory]\\/FileResources\\/\"}", FileRepositoryType.DIR);
        await context.FileRepositoryDAORepository.AddAsync(diskRepository);

        // The configuration value is bool.TrueString, so it is stored as text.
        var config = new Configuration();
        config.Key = ConfigurationKey.SaveFileResourceOnDisk;
        config.Value = bool.TrueString;
        await context.Configuration.AddAsync(config);

        await context.CommitAsync();
    }
}
