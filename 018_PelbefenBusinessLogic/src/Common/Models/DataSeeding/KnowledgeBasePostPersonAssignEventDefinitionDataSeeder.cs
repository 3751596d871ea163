/*
 * Seeds three HelpDesk event definitions for knowledge base posts, for assigning a contributor, an
 * editor and a reviewer. The three display names are chosen once from the context's UserLanguage,
 * in English, Polish or German. Each definition gets a new Guid, the context's DralaDexId, the
 * KnowledgeBasePost business object and a fixed code. One CommitAsync saves all three.
 */
using Pelbefen.Domain.Entities.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    public class KnowledgeBasePostPersonAssignEventDefinitionDataSeeder: IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var lang = context.UserLanguage;

            // The names start out empty. For any UserLanguage other than EN_US, PL_PL or DE_DE,
            // none of the branches below runs, and the three definitions are saved with empty
            // names.
            string name = "";
            string nameEditor = "";
              string nameReviewer = "";
            

            if (lang == LanguageCode.EN_US)
            {
                name = "Assignment of a contributor to a knowledge base  post";
                nameEditor = "Assignment of an editor to a knowledge base  post";
                nameReviewer = "Assignment of a reviewer to a knowledge base  post";
            
            }
            else if (lang == LanguageCode.PL_PL)
            {
                name = "Przypisanie współtwórcy do artykułu bazy wiedzy";
                nameEditor = "Przypisanie redaktora do artykułu bazy wiedzy";
                nameReviewer = "Przypisanie recenzenta do artykułu bazy wiedzy";
            
            }
            else if (lang == LanguageCode.DE_DE)
            {
                name = "Zuweisung eines Mitwirkenden zu einem Wissensdatenbankartikel";
                nameEditor = "Zuweisung eines Redakteurs zu einem Wissensdatenbankartikel";
                nameReviewer = "Zuweisung eines Gutachters zu einem Wissensdatenbankartikel";
            
            }
            


            // Codes are fixed per event: 84 is the contributor assignment, 86 the editor and 85
            // the reviewer. The adds run in that order, which is not numeric order. Each code must
            // match the one the rest of the application uses for that event.
            await context.EventDefinitionRepository.AddAsync(new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.KnowledgeBasePost,
                Code = 84,
                Name = name,
                Description = ""
            });
            await context.EventDefinitionRepository.AddAsync(new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.KnowledgeBasePost,
                Code = 86,
                Name = nameEditor,
                Description = ""
            });
            await context.EventDefinitionRepository.AddAsync(new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.KnowledgeBasePost,
                Code = 85,
                Name = nameReviewer,
                Description = ""
            });
            // A single commit saves all three definitions after the adds.
            await context.CommitAsync();
        }
    }
}
