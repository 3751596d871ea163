/*
 * Seeds one built-in knowledge base and a two-level tree of categories for it, with labels chosen
 * by the user language in the context. Each supported language case creates the knowledge base
 * first, then four top-level categories, each carrying its child categories in its Children list,
 * and hands each top-level category to the category repository in a fixed order. Every category is
 * built with the new knowledge base's Id. A single CommitAsync at the end runs after whichever
 * branch was taken, and also when no branch matches.
 */
using Pelbefen.BusinessLogic.Common.Models.DataSeeding;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.DataAccess.Core.Repositories.Common;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.HelpDesk;
using Pelbefen.Shared;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Holds no fields, so everything the seeder needs (language, DralaDexId, repositories and the
/// commit) comes from the DAOContext passed to SeedDataAsync.
/// </summary>
internal class KnowledgeBasePostDataSeeder : IDataSeeder
{
    /// <summary>
    /// Reads UserLanguage and DralaDexId from the context without any null or default check, builds
    /// the whole tree for that language, and commits once at the end. The two repository AddAsync
    /// calls and CommitAsync are all awaited in sequence, so no two of them overlap.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Read once into a local; the switch below matches only EN_US, PL_PL and DE_DE.
        var language = context.UserLanguage;
        // There is no default case, so for any other language no knowledge base or category is
        // added, yet the commit after the switch still runs with nothing from this method to save.
        switch (language)
        {
            // English branch. It creates 1 knowledge base and 4 top-level categories holding 7 +
            // 10 + 14 + 9 = 40 children, which makes 45 entities in all. The other two branches
            // produce the same shape with the same counts in the same order.
            case LanguageCode.EN_US:
                {
                    // The name and the colour are the same in every language; only the description
                    // is translated. Every knowledge base and category is given
                    // context.DralaDexId, so the whole tree belongs to the same horizon.
                    var knowledgeBase = new KnowledgeBase("Pelbefen", "Pelbefen system documentation", "#ba146a", system: true, dralaDexId: context.DralaDexId);
                    // Added before any category, because every category below is constructed with
                    // knowledgeBase.Id.
                    await context.KnowledgeBaseRepository.AddAsync(knowledgeBase);

                    // The children are created inside the object initializer. Each child is given
                    // knowledgeBase.Id and context.DralaDexId explicitly, the same as its parent,
                    // rather than taking them from the parent. This group has 7 children.
                    var cmdbCategory = new KnowledgeBaseCategory("CMDB", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("CI types", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Configuration items", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Configuration elements - attributes", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("CI relationship types", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("CI relations - attributes", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Network devices", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Data sources", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // Only the parent goes to AddAsync. Its seven children reach the repository
                    // through its Children list, not through separate calls.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(cmdbCategory);

                    // This group has ten children. The label Configuration appears here and again
                    // under Settings. The two are separate objects with different parents.
                    var helpdeskCategory = new KnowledgeBaseCategory("Helpdesk", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Report categories", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Request list", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Configuration", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Rules", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Actions", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Notification templates", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("SLA definitions", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Applications - attributes", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Forms", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Knowledge bases", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // Added after CMDB. In every branch, the top-level categories go to the
                    // repository in the order CMDB, Helpdesk, Manage, Settings.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(helpdeskCategory);


                    // The largest group, with 14 children, all passed in with this one parent.
                    var manageCategory = new KnowledgeBaseCategory("Manage", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Organizations", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Organization types", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Cantacles", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Documents", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Document types", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Document forms", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Document - attributes", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Persons", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("User identities", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("User logins", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Roles", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Cost centers", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Task schedule definitions", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Schedule definitions", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // Third top-level add. As with the others, the children are not added on their
                    // own.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(manageCategory);

                    // This group has nine children. The last one, Configuration, repeats a label
                    // already used in the Helpdesk group of this branch.
                    var settingsCategory = new KnowledgeBaseCategory("Settings", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Domain controllers", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Synchronization with Active Directory", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Subnet definitions", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Windows credentials", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("SNMP credentials", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dictionary definitions", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Email configuration", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Configuration of GSM modems", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Configuration", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // This is the last add in the English branch. Nothing has been committed yet.
                    // The adds are only saved by the CommitAsync after the switch.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(settingsCategory);


                    // C# does not allow falling through from a non-empty case section, so the
                    // break is required. It sends control straight to the commit below.
                    break;
                }
            // Polish branch. It has the same structure and counts as the English one: 1 knowledge
            // base and 4 parents with 7, 10, 14 and 9 children. CMDB and Helpdesk keep their
            // labels, while Zarządzaj and Ustawienia replace Manage and Settings.
            case LanguageCode.PL_PL:
                {
                    // Only the description argument differs from the English knowledge base. The
                    // named system and dralaDexId arguments are passed the same way in all three
                    // branches.
                    var knowledgeBase = new KnowledgeBase("Pelbefen", "Dokumentacja systemu Pelbefen", "#ba146a", system: true, dralaDexId: context.DralaDexId);
                    // Awaited before the categories are constructed, so knowledgeBase.Id is read
                    // only after this add has completed.
                    await context.KnowledgeBaseRepository.AddAsync(knowledgeBase);

                    // This group has seven children, matching the English CMDB group one for one
                    // in position.
                    var cmdbCategory = new KnowledgeBaseCategory("CMDB", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Typy CI", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Elementy konfiguracji", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Elementy konfiguracji - atrybuty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Typy relacji CI", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Relacji CI - atrybuty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Urządzenia sieciowe", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Źródła danych", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // As in the English branch, only the parent is handed to the repository. The
                    // children come with it through Children.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(cmdbCategory);

                    // This group has ten children. Konfiguracja here and the last child of
                    // Ustawienia share a label but are separate objects.
                    var helpdeskCategory = new KnowledgeBaseCategory("Helpdesk", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Kategorie zgłoszeń", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Lista zgłoszeń", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguracja", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Reguły", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Akcje", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Szablony powiadomień", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Definicje SLA", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Zgłoszenia - atrybuty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Formularze", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Bazy wiedzy", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // Second top-level add of the Polish branch, in the same position as Helpdesk
                    // in the other branches.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(helpdeskCategory);


                    // This group has fourteen children. Keeping the same number and order as the
                    // English and German Manage groups keeps the three language trees parallel.
                    var manageCategory = new KnowledgeBaseCategory("Zarządzaj", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Organizacje", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Typy organizacji", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Kantakty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dokumenty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Typy dokumentów", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Formularze dokumentów", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dokument - atrybuty", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Osoby", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Tożsamości użytkowników", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Loginy użytkowników", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Role", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Centra kosztów", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Definicje harmonogramu zadań", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Definicje harmonogramów", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // Third top-level add. Ustawienia follows as the fourth.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(manageCategory);

                    // This group has nine children, in the same positions as the English Settings
                    // children.
                    var settingsCategory = new KnowledgeBaseCategory("Ustawienia", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Kontrolery domeny", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Synchronizacja z Active Directory", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Definicje podsieci", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Poświadczenia Windows", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Poświadczenia SNMP", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Definicje słowników", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguracja poczty e-mail", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguracja modemów GSM", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguracja", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // This is the final add of the Polish branch. As in the other branches, the
                    // data is saved only by the commit after the switch.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(settingsCategory);




                    // Leaves the switch for the single commit. Without the break the case section
                    // would not compile.
                    break;
                }
            // German branch. It has the same structure and counts as the other two. CMDB and
            // Helpdesk keep their labels, while Verwalten and Einstellungen replace Manage and
            // Settings.
            case LanguageCode.DE_DE:
                {
                    // The constructor call is identical to the other branches except for the
                    // description text.
                    var knowledgeBase = new KnowledgeBase("Pelbefen", "Dokumentation des Pelbefen-Systems", "#ba146a", system: true, dralaDexId: context.DralaDexId);
                    // Must complete before the categories below read knowledgeBase.Id.
                    await context.KnowledgeBaseRepository.AddAsync(knowledgeBase);

                    // This group has seven children. Each one is built with the same
                    // knowledgeBase.Id and DralaDexId arguments as its parent.
                    var cmdbCategory = new KnowledgeBaseCategory("CMDB", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("CI-Typen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfigurationselemente", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfigurationselemente – Attribute", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("CI-Beziehungstypen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("CI-Beziehungen - Attribute", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Netzwerkgeräte", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Datenquellen", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // Only the CMDB parent is passed. Its seven children go with it through
                    // Children.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(cmdbCategory);

                    // This group has ten children, kept in the same order as the English and
                    // Polish Helpdesk lists.
                    var helpdeskCategory = new KnowledgeBaseCategory("Helpdesk", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Berichtskategorien", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Wunschliste", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Aufbau", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Regeln", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Aktionen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Benachrichtigungsvorlagen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("SLA-Definitionen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Anwendungen – Attribute", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Formen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Wissensdatenbanken", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // Second top-level add of the German branch.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(helpdeskCategory);


                    // This group has fourteen children, the same count as the Manage and Zarządzaj
                    // groups in the other branches.
                    var manageCategory = new KnowledgeBaseCategory("Verwalten", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Organisationen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Organisationstypen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Lieder", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Unterlagen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dokumenttypen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dokumentformulare", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Dokument - Attribute", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Personen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Benutzeridentitäten", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Benutzeranmeldungen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Rollen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Kostenstellen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Aufgabenplandefinitionen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Zeitplandefinitionen", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };
                    // Third top-level add. Einstellungen is last.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(manageCategory);

                    // This group has nine children. The last one, Konfiguration, is a separate
                    // category from the Aufbau child of Helpdesk.
                    var settingsCategory = new KnowledgeBaseCategory("Einstellungen", "", knowledgeBase.Id, true, context.DralaDexId)
                    {
                        Children = new List<KnowledgeBaseCategory>()
                        {
                            new KnowledgeBaseCategory("Domänencontroller", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Synchronisierung mit Active Directory", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Subnetzdefinitionen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Windows-Anmeldeinformationen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("SNMP-Anmeldeinformationen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Wörterbuchdefinitionen", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("E-Mail-Konfiguration", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguration von GSM-Modems", "", knowledgeBase.Id, true, context.DralaDexId),
                            new KnowledgeBaseCategory("Konfiguration", "", knowledgeBase.Id, true, context.DralaDexId),
                        }
                    };

                    // Final add of the German branch. After it, 45 entities are waiting for the
                    // commit, the same number as in the other two branches.
                    await context.KnowledgeBaseCategoryRepository.AddAsync(settingsCategory);

                    // Ends the German case. Control continues at the commit below, as for the
                    // other two cases.
                    break;
                }
        }

        // Runs once, whichever case was taken and also when none was. Everything added above is
        // saved by this one call. If any awaited AddAsync throws, the exception leaves the method
        // before this line is reached.
        await context.CommitAsync();
    }


}
