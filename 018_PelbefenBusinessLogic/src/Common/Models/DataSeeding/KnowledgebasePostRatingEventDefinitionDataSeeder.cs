/*
 * Seeds the HelpDesk event definition for rating a knowledge base post, with code 83. Its name is
 * chosen from the context's UserLanguage, and it is saved for the context's DralaDexId.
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
    public class KnowledgebasePostRatingEventDefinitionDataSeeder : IDataSeeder
    {
        public async Task SeedDataAsync(DAOContext context)
        {
            var lang = context.UserLanguage;

            // English is the default, so any language other than PL_PL or DE_DE, including unknown
            // ones, gets the English name.
            string name = "Rating knowledgebase post";

            if (lang == LanguageCode.PL_PL)
            {
                name = "Ocena artykułu bazy wiedzy";
            }
            else if (lang == LanguageCode.DE_DE)
            {
                name = "Bewertung des Wissensdatenbankartikels";
            }

            // Id is a new Guid on every run. The fixed Code 83 is what identifies this event type.
            await context.EventDefinitionRepository.AddAsync(new EventDefinition()
            {
                Id = Guid.NewGuid(),
                DralaDexId = context.DralaDexId,
                Module = (int)MHModule.HelpDesk,
                BusinessObject = (int)BusinessObjectType.KnowledgeBasePost,
                Code = 83,
                Name = name,
                Description = ""
            });


            await context.CommitAsync();
        }
    }
}
