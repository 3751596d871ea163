/*
 * Seeds four default AI prompt definitions in the language of the seeding context: one for writing
 * a knowledge base article, one for expanding a reply as a short guide, one for expanding it in
 * three paragraphs, and one for summarising it in three paragraphs. The one method picks a block
 * of four AddAsync calls by context.UserLanguage and then commits once. Each definition pairs the
 * full prompt Text with a short label and an icon class.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.AI;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
    /// <summary>
    /// Declared internal, unlike the other seeders in this folder, so it can only be referenced
    /// from within its own assembly.
    /// </summary>
    internal class AIPromptDefinitionDefaultListDataSeeder : IDataSeeder
    {
        /// <summary>
        /// Only the language of the context decides which texts are written; all three language
        /// blocks add the same four prompts in the same order, with matching icons.
        /// </summary>
        public async Task SeedDataAsync(DAOContext context)
        {
            // A language with no case here, meaning any code other than EN_US, PL_PL or DE_DE,
            // matches nothing, so no definition is added, yet the commit below still runs.
            switch (context.UserLanguage)
            {
                // These texts mark the insertion point with the
                // '%CommentContent%' token. Callers that fill in the text must recognise the same
                // token.
                case LanguageCode.EN_US:
                    // The first entry of each block is the article prompt; its pen icon is not
                    // shared with any other definition.
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Write a knowledge base article for the Service Desk system based on the user's comment: '%CommentContent%'.",
                        ShortcutText = "Write a knowledge base article",
                        ShortcutIcon = "fa-duotone fa-pen-to-square"
                    });
                    // This entry and the next both expand a reply and share one icon, differing
                    // only in the form the prompt asks for: a short guide here, three paragraphs
                    // next.
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Expand the answer in the form of a short instruction based on the comment to the user: '%CommentContent%'.",
                        ShortcutText = "Expand answer (short guide)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Expand the answer in 3 short paragraphs based on the comment to user: '%CommentContent%'.",
                        ShortcutText = "Expand answer (3 short paragraphs)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    // The summary prompt keeps the three-paragraph size of the previous one but
                    // asks to condense rather than expand, and has its own icon.
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Summarize the answer into 3 short paragraphs based on the comment to the user: '%CommentContent%'.",
                        ShortcutText = "Summarize answer (3 short paragraphs)",
                        ShortcutIcon = "fa-solid fa-check-double"
                    });
                    break;
                // The Polish texts keep the quoted token untranslated, so the same token works for
                // every language.
                case LanguageCode.PL_PL:
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Napisz artykuł bazy wiedzy dla systemu Service Desk na podstawie komentarza do użytkownika: '%CommentContent%'.",
                        ShortcutText = "Napisz artykuł bazy wiedzy",
                        ShortcutIcon = "fa-duotone fa-pen-to-square"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Rozwiń odpowiedź w formie krótkiej instrukcji na podstawie komentarza do użytkownika: '%CommentContent%'.",
                        ShortcutText = "Rozwiń odpowiedź (krótka instrukcja)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Rozwiń odpowiedź w formie 3 krótkich akapitów na podstawie komentarza do użytkownika: '%CommentContent%'.",
                        ShortcutText = "Rozwiń odpowiedź (3 krótkie akapity)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Streść odpowiedź do 3 krótkich akapitów na podstawie komentarza do użytkownika: '%CommentContent%'.",
                        ShortcutText = "Streść odpowiedź (3 krótkie akapity)",
                        ShortcutIcon = "fa-solid fa-check-double"
                    });
                    break;
                // The German block writes 'drei' in words where the other languages use the digit
                // 3; only the wording differs, not the token or the icons.
                case LanguageCode.DE_DE:
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Schreiben Sie einen Wissensdatenbankartikel für das Service Desk-System basierend auf dem Kommentar des Benutzers: '%CommentContent%'.",
                        ShortcutText = "Schreiben Sie einen Wissensdatenbankartikel",
                        ShortcutIcon = "fa-duotone fa-pen-to-square"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Erweitern Sie die Antwort in Form einer kurzen Anleitung basierend auf dem Kommentar an den Benutzer: '%CommentContent%'.",
                        ShortcutText = "Antwort erweitern (Kurzanleitung)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Erweitern Sie die Antwort in drei kurzen Absätzen basierend auf dem Kommentar an den Benutzer: '%CommentContent%'.",
                        ShortcutText = "Antwort erweitern (3 kurze Absätze)",
                        ShortcutIcon = "fa-duotone fa-share-nodes"
                    });
                    await context.AIPromptDefinitionRepository.AddAsync(new AIPromptDefinition()
                    {
                        Text = "Fassen Sie die Antwort basierend auf dem Kommentar an den Benutzer in drei kurzen Absätzen zusammen: '%CommentContent%'.",
                        ShortcutText = "Antwort zusammenfassen (3 kurze Absätze)",
                        ShortcutIcon = "fa-solid fa-check-double"
                    });
                    break;
            }
            // A single commit after the switch persists whatever adds the chosen case made.
            await context.CommitAsync();
        }
    }
}
