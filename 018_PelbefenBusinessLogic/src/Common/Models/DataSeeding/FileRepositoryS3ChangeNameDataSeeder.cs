/*
 * Renames the stored S3 file repository to a name in the user's language and commits the change.
 */
using System.Linq;
using System.Threading.Tasks;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

public class FileRepositoryS3ChangeNameDataSeeder : IDataSeeder
{
    public async Task SeedDataAsync(DAOContext context)
    {
        var langCode = context.UserLanguage;
        // English is the starting value, so any language other than PL_PL or DE_DE keeps the
        // English name.
        var transl1 = "File location in the S3 standard";
        if (langCode == LanguageCode.PL_PL)
        {
            transl1 = "Lokalizacja plików w standardzie S3";
        }
        else if (langCode == LanguageCode.DE_DE)
        {
            transl1 = "Dateispeicherort im S3-Standard";
        }
        
        var s3repo = (await context.FileRepositoryDAORepository.GetByTypeAsync(FileRepositoryType.S3)).Data.FirstOrDefault();
        // If no S3 repository is stored, s3repo is null and setting Name throws a
        // NullReferenceException.
        s3repo!.Name = transl1;
        await context.FileRepositoryDAORepository.EditAsync(s3repo);
        await context.CommitAsync();
    }
}
