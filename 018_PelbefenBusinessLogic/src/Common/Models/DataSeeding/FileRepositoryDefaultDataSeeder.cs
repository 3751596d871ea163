/*
 * Marks the first stored file repository as the default and commits that. It then makes sure a
 * repository of the other kind exists: a disk repository when the default stores files in the
 * database, otherwise a database repository. After a second commit it fetches the database
 * repository and passes its Id to BulkUpdateFileResource.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Resources;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class FileRepositoryDefaultDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var repositories = (await context.FileRepositoryDAORepository.GetAllAsync()).Data;
        // First throws if no repository is stored, so at least one must already exist. Which one
        // counts as first depends on the order GetAllAsync returns.
        var defaultRepository = repositories.First();

        // The type is read before any change, and it decides which other repository is ensured
        // below.
        var currentType = defaultRepository.Type;
        defaultRepository.Default = true;

        await context.FileRepositoryDAORepository.EditAsync(defaultRepository);
        await context.CommitAsync();

        var langCode = context.UserLanguage;
        if (currentType == FileRepositoryType.DataBase)
        {
            var transl1 = langCode switch
            {
                LanguageCode.EN_US => "Location of files on disk",
                LanguageCode.PL_PL => "Lokalizacja plików na dysku",
                LanguageCode.DE_DE => "Speicherort der Dateien auf der Festplatte",
                _ => ""
            };

            var isStandardFileRepositoryTypeExist = await context.FileRepositoryDAORepository.Exists(FileRepositoryType.DIR);
            if (!isStandardFileRepositoryTypeExist)
            {
                var diskRepository = new FileRepository(transl1, "{\"Path\":\"[ProgramDataDirectory]\\/FileResources\\/\"}",
                    FileRepositoryType.DIR);
                await context.FileRepositoryDAORepository.AddAsync(diskRepository);
            }

        }
        else
        {
            var transl1 = langCode switch
            {
                LanguageCode.EN_US => "Location of files on database",
                LanguageCode.PL_PL => "Zapis plików w bazie danych",
                LanguageCode.DE_DE => "Speicherort der Dateien in der Datenbank",
                _ => ""
            };

            var isDatabaseFileRepositoryTypeExist = await context.FileRepositoryDAORepository.Exists(FileRepositoryType.DataBase);
            if (!isDatabaseFileRepositoryTypeExist)
            {
                var databaseRepository = new FileRepository(transl1, "", FileRepositoryType.DataBase);
                await context.FileRepositoryDAORepository.AddAsync(databaseRepository);
            }
        }

        await context.CommitAsync();

        // In the DataBase branch the default is itself a database repository, and in the other
        // branch one was added if missing, so this lookup is expected to find one. The
        // null-forgiving operator relies on that.
        var databaseRepo = (await context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.DataBase)).Data.FirstOrDefault();
        await context.FileResourceRepository.BulkUpdateFileResource(databaseRepo!.Id);
    }
}
