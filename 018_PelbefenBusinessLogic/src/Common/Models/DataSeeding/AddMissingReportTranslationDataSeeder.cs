/*
 * Brings report-type names and asset/CI form labels into line with the translation store in two
 * phases, each ending in its own commit. The first phase walks a fixed table of report-definition
 * name keys, each with seven texts. For each key it looks up the stored translation and passes
 * both to TranslationHelper.UpdateTranslation. The second phase loads the form attributes that
 * match a fixed list of placeholder keys. Where a label's bare key has no translation, it drops
 * the "_Asset_" or "_CI_" segment so the label points at a shorter key; every loaded attribute is
 * then saved.
 */
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.Forms;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Utilities.DataQueries;


namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding;

/// <summary>
/// Implements IDataSeeder with no fields of its own, so everything it reads or writes goes through
/// the DAOContext passed to SeedDataAsync.
/// </summary>
public class AddMissingReportTranslationDataSeeder : IDataSeeder
{
    /// <summary>
    /// The phases run strictly in order: the translation table is processed and committed before
    /// any form attribute is loaded.
    /// </summary>
    public async Task SeedDataAsync(DAOContext context)
    {
        // Each record holds a key followed by seven texts; judging by the values, they run
        // English, Polish, German, Spanish, French, Vietnamese and Dutch, the order the type name
        // lists. Several keys share one English text: the five UserDefined keys all read "User
        // defined", and IssueWorkTime and IssueWorkTimeGroupedByPersonInTime both read "Issue work
        // time". This is harmless because each lookup below goes by key, not by text.
        var translations = new List<Translation_EN_PL_DE_ES_FR_VI_NL>()
        {
            new("ReportDefinitionType_SoltevoAssigneePersonIssueOpenClose_Name", "[Soltevo] Assignee person issue open close", "[Soltevo] Przypisane/zrealizowane zgłoszenia dla technika", "[Soltevo] Zugewiesene/abgeschlossene Anfragen pro Erziehungsberechtigten", "[Soltevo] Solicitudes asignadas/completadas para el técnico", "[Soltevo] Tickets ouverts/clos par assigné", "[Soltevo] Ticket mở/đóng theo người xử lý", "[Soltevo] Opene/afgesloten tickets per behandelaar"),
            new("ReportDefinitionType_AssetDuplicate_Name", "Asset duplicate", "Duplikaty zasobów", "Asset-Duplikat", "Recursos duplicados", "Doublons d’actifs", "Tài sản trùng lặp", "Assetduplicaten"),
            new("ReportDefinitionType_AssigneePersonIncidentRequestSummary_Name", "Assignee Person incident/request resolution summary", "Podsumowanie realizacji zgłoszeń incydent/wniosek dla technika", "Zusammenfassung des Vorfalls/der Anfrage der zugewiesenen Person", "Resumen de la realización de incidencias/solicitudes para el técnico", "Synthèse de résolution des incidents/demandes par assigné", "Tổng hợp xử lý incident/yêu cầu theo người", "Overzicht afhandeling incidenten/verzoeken per behandelaar"),
            new("ReportDefinitionType_DocumentLanveNoSummary_Name", "Rodzina+ summary", "Podsumowanie kart rodzina+", "Rodzina+ Familie", "Resumen Family+", "Résumé Rodzina+", "Tổng hợp Rodzina+", "Rodzina+ overzicht"),
            new("ReportDefinitionType_BrivolixIssueCategorySummary_Name", "[Brivolix] Tickets by category", "[Brivolix] Zgłoszenia wg kategorii", "[Brivolix] Tickets nach Kategorie", "[Brivolix] Tickets por categoría", "[Brivolix] Tickets par catégorie", "[Brivolix] Ticket theo danh mục", "[Brivolix] Tickets per categorie"),
            new("ReportDefinitionType_BrivolixIssueCategorySummaryCR_Name", "[Brivolix] Tickets by CR category", "[Brivolix] Zgłoszenia wg kategorii CR", "[Brivolix] Tickets nach Kategorie CR", "[Brivolix] Tickets por categoría CR", "[Brivolix] Tickets par catégorie CR", "[Brivolix] Ticket theo danh mục CR", "[Brivolix] Tickets per CR-categorie"),
            new("ReportDefinitionType_BrivolixIssueMonthlyReportSummary_Name", "[Brivolix] Monthly report", "[Brivolix] Raport miesięczny", "[Brivolix] Monatsbericht", "[Brivolix] Informe mensual", "[Brivolix] Rapport mensuel", "[Brivolix] Báo cáo tháng", "[Brivolix] Maandelijks rapport"),
            new("ReportDefinitionType_TALBEDEXSlaResolution_Name", "[TalbeDex] SLA Resolution", "[TalbeDex] Raport realizacji SLA", "[GUGiKLA-Implementierungsbericht", "[TalbeDex] Informe de cumplimiento de SLA", "[TalbeDex] Rapport de respect du SLA", "[TalbeDex] Báo cáo tuân thủ SLA", "[TalbeDex] SLA-uitvoeringsrapport"),
            new("ReportDefinitionType_IssueDailyCloseAvg_Name", "Average daily number of closed tickets", "Średnia dzienna liczba zamkniętych zgłoszeń", "Durchschnittliche tägliche Anzahl geschlossener Tickets", "Número medio diario de tickets cerrados", "Nombre moyen quotidien de tickets clôturés", "Số ticket đóng trung bình mỗi ngày", "Gemiddeld dagelijks aantal afgesloten tickets"),
            new("ReportDefinitionType_IssueQuestionnaireFilledRelatedToNotFilled_Name", "Number/% of completed questionnaires compared to the number of applications", "Liczba/% wypełnionych ankiet względem liczby zgłoszeń", "Anzahl/% der ausgefüllten Fragebögen im Vergleich zur Anzahl der Bewerbungen", "Número / % de encuestas completadas en relación con el número de tickets", "Nombre/% de questionnaires complétés par rapport aux tickets", "Số/% khảo sát hoàn thành so với số ticket", "Aantal/% ingevulde enquêtes ten opzichte van het aantal tickets"),
            new("ReportDefinitionType_IssueQuestionnaireValue_Name", "Number/% of questionnaire value", "Liczba/% ocen w ankietach", "Anzahl/% des Fragebogenwertes", "Número / % de valoraciones en encuestas", "Nombre/% de la valeur des questionnaires", "Số/% giá trị đánh giá khảo sát", "Aantal/% enquêtewaarderingen"),
            new("ReportDefinitionType_IssueSLAAnalysis_Name", "Issue SLA Analysis", "Analiza SLA", "SLA-Analyse durchführen", "Análisis de SLA", "Analyse SLA", "Phân tích SLA", "SLA-analyse van tickets"),
            new("ReportDefinitionType_IssueSLAAverageTime_Name", "Issue SLA avg time in response/resolution", "Średni czas odpowiedzi/realizacji", "Problem SLA avg Zeit in Antwort/Auflösung", "Tiempo medio de respuesta / resolución", "Temps moyen SLA (réponse/résolution)", "Thời gian SLA trung bình (phản hồi/xử lý)", "Gemiddelde SLA-tijd voor reactie/oplossing"),
            new("ReportDefinitionType_IssueSLAExpired_Name", "Issues SLA expired in response/resolution", "Zgłoszenia przeterminowane w odpowiedzi/realizacji", "Probleme SLA abgelaufen als Antwort/Lösung", "Tickets vencidos en respuesta / resolución", "Tickets en retard SLA (réponse/résolution)", "Ticket quá SLA (phản hồi/xử lý)", "Tickets met verlopen SLA voor reactie/oplossing"),
            new("ReportDefinitionType_IssueSLAPercentage_Name", "Issue SLA percentage", "% zgłoszeń spełnionych w odpowiedzi/realizacji", "Ausgabe SLA-Prozentsatz", "% de tickets cumplidos en respuesta / resolución", "Pourcentage SLA des tickets", "% ticket đạt SLA", "SLA-percentage van tickets"),
            new("ReportDefinitionType_IssuesOpenClose_Name", "Issues open/close", "Nowe/zamknięte zgłoszenia", "Offene/Schließen von Problemen", "Tickets nuevos / cerrados", "Tickets ouverts/clos", "Ticket mở/đóng", "Geopende/afgesloten tickets"),
            new("ReportDefinitionType_IssuesOpenCloseSLAExpired_Name", "Issues open/closed and expired in response/resolution", "Nowe/zamknięte/przeterminowane zgłoszenia", "Offene/geschlossene und abgelaufene Probleme als Antwort/Lösung", "Tickets nuevos / cerrados / vencidos", "Tickets ouverts/clos/en retard (SLA)", "Ticket mở/đóng/quá SLA", "Geopende/afgesloten tickets en SLA-overschrijdingen"),
            new("ReportDefinitionType_IssuesRenewals_Name", "Issues renewals", "Wznowienia zgłoszeń", "Probleme Erneuerungen", "Reaperturas de tickets", "Réouvertures de tickets", "Ticket được mở lại", "Heropende tickets"),
            new("ReportDefinitionType_IssueSummarySLA_Name", "Issue summary SLA", "Zestawienie realizacji zgłoszeń SLA", "Zusammenfassung des Problems SLA", "Resumen de cumplimiento de SLA de tickets", "Synthèse SLA des tickets", "Tổng hợp SLA ticket", "SLA-overzicht van tickets"),
            new("ReportDefinitionType_IssueWorkTime_Name", "Issue work time", "Czas pracy", "Ausgabe von Arbeitszeit", "Tiempo de trabajo", "Temps de travail", "Thời gian làm việc", "Werktijd"),
            new("ReportDefinitionType_IssueWorkTimeGrouped_Name", "Work time for user groups", "Czas pracy dla grup użytkowników", "Arbeitszeit für Benutzergruppe", "Tiempo de trabajo para grupos de usuarios", "Temps de travail par groupe d’utilisateurs", "Thời gian làm việc theo nhóm người dùng", "Werktijd per gebruikersgroep"),
            new("ReportDefinitionType_IssueWorkTimeGroupedByPersonInTime_Name", "Issue work time", "Czas pracy", "Arbeitszeit ausstellen", "Tiempo de trabajo", "Temps de travail", "Thời gian làm việc", "Werktijd"),
            new("ReportDefinitionType_IssueWorkTypeWorkTimeSummary_Name", "[Soltevo] Work time per type", "[Soltevo] Raport czasu pracy per typ", "[Soltevo] Arbeitszeit pro Art", "[Soltevo] Informe de tiempo de trabajo por tipo", "[Soltevo] Temps de travail par type", "[Soltevo] Thời gian làm việc theo loại", "[Soltevo] Werktijd per type"),
            new("ReportDefinitionType_MTBF_Name", "MTBF (Mean time between failures)", "MTBF (Średni czas bezawaryjnej pracy)", "MTBF (Mittlere Zeit zwischen Ausfällen)", "MTBF (Tiempo medio entre fallos)", "MTBF (Temps moyen entre pannes)", "MTBF (Thời gian trung bình giữa sự cố)", "MTBF (Gemiddelde tijd tussen storingen)"),
            new("ReportDefinitionType_MTTF_Name", "MTTF (Mean time to failure)", "MTTF (Średni czas do wystąpienia awarii)", "MTTF (Mittlere Zeit bis zur Bewertung)", "MTTF (Tiempo medio hasta el fallo)", "MTTF (Temps moyen avant panne)", "MTTF (Thời gian trung bình đến khi lỗi)", "MTTF (Gemiddelde tijd tot storing)"),
            new("ReportDefinitionType_MTTR_Name", "MTTR (Mean time to repair)", "MTTR (Średni czas do naprawy)", "MTTR (Mittlere Reparaturzeit)", "MTTR (Tiempo medio de reparación)", "MTTR (Temps moyen de réparation)", "MTTR (Thời gian trung bình khắc phục)", "MTTR (Gemiddelde hersteltijd)"),
            new("ReportDefinitionType_DORLARIAService_Name", "[DORLARIA] Service activity report", "[DORLARIA] Raport działań serwisowych", "[DORLARIA] Service activity report", "[DORLARIA] Informe de actividades de servicio", "[DORLARIA] Rapport d’activité de service", "[DORLARIA] Báo cáo hoạt động dịch vụ", "[DORLARIA] Servicerapport"),
            new("ReportDefinitionType_UserDefined_Agent_Name", "User defined", "Użytkownika", "Benutzerdefiniert", "Definido por el usuario", "Défini par l’utilisateur", "Do người dùng định nghĩa", "Door gebruiker gedefinieerd"),
            new("ReportDefinitionType_UserDefined_AM_Name", "User defined", "Użytkownika", "Benutzerdefiniert", "Definido por el usuario", "Défini par l’utilisateur", "Do người dùng định nghĩa", "Door gebruiker gedefinieerd"),
            new("ReportDefinitionType_UserDefined_DAM_Name", "User defined", "Użytkownika", "Benutzerdefiniert", "Definido por el usuario", "Défini par l’utilisateur", "Do người dùng định nghĩa", "Door gebruiker gedefinieerd"),
            new("ReportDefinitionType_UserDefined_Document_Name", "User defined", "Użytkownika", "Benutzerdefiniert", "Definido por el usuario", "Défini par l’utilisateur", "Do người dùng định nghĩa", "Door gebruiker gedefinieerd"),
            new("ReportDefinitionType_UserDefined_Issues_Name", "User defined", "Użytkownika", "Benutzerdefiniert", "Definido por el usuario", "Défini par l’utilisateur", "Do người dùng định nghĩa", "Door gebruiker gedefinieerd"),
            new("ReportDefinitionType_WorkTimeGroupedPerPersonPerWorkType_Name", "Work time by person/type", "Czas pracy w podziale na osoby/typ czasu pracy", "Arbeitszeit nach Person/Typ", "Tiempo de trabajo desglosado por persona / tipo de tiempo de trabajo", "Temps de travail par personne/type", "Thời gian làm việc theo người/loại", "Werktijd per persoon/type"),
        };

        // Handles the 33 records one at a time in list order, with one lookup and one helper call
        // per record.
        foreach (var item in translations)
        {
            // The query is filtered by the record's key, with the Entries collection requested
            // alongside. FirstOrDefault takes the first match, or null when no translation exists
            // for that key, and the result is passed on to the helper unchanged.
            var translation = (await context.TranslationRepository.GetAllAsync(new DataQuery().AddWith("Entries"), item.Key)).Data.FirstOrDefault();
            // How the stored translation is brought in line with the record's seven texts,
            // including the case where no translation was found, is left entirely to
            // TranslationHelper.UpdateTranslation.
            await TranslationHelper.UpdateTranslation(context, translation, item);
        }

        // Commits the translation phase on its own, so its changes are saved before the
        // form-attribute phase begins and separately from that phase's commit.
        await context.CommitAsync();

        // These keys are in placeholder form, wrapped in "#{" and "}", and go to the
        // form-attribute query; the loop below treats each result's Label as that same wrapped
        // form. Each of them contains an "_Asset_" or "_CI_" segment that the loop may strip.
        var keys = new List<string>
        {
            "#{AttributeDefinition_Asset_AssetDescription_Label}",
            "#{AttributeDefinition_Asset_AssetExpiryDate_Label}",
            "#{AttributeDefinition_Asset_AssetImage_Label}",
            "#{AttributeDefinition_Asset_AssetInventoryNo_Label}",
            "#{AttributeDefinition_Asset_AssetLicense_Label}",
            "#{AttributeDefinition_Asset_AssetLocationStructure_Label}",
            "#{AttributeDefinition_Asset_AssetModel_Label}",
            "#{AttributeDefinition_Asset_AssetOrganizationalStructure_Label}",
            "#{AttributeDefinition_Asset_AssetPurchaseDate_Label}",
            "#{AttributeDefinition_Asset_AssetPurchaseGrossValue_Label}",
            "#{AttributeDefinition_Asset_AssetPurchaseInvoiceNo_Label}",
            "#{AttributeDefinition_Asset_AssetSerialNo_Label}",
            "#{AttributeDefinition_Asset_AssetState_Label}",
            "#{AttributeDefinition_Asset_AssetUsedBy_Label}",
            "#{AttributeDefinition_Asset_AssetVendor_Label}",
            "#{AttributeDefinition_Asset_AssetName_Label}",
            "#{AttributeDefinition_CI_CIDeploymentDate_Label}",
            "#{AttributeDefinition_CI_CIDescription_Label}",
            "#{AttributeDefinition_CI_CIName_Label}",
        };

        // Pobieramy wszystkie pasujące formy
        var formAttributes = (await context.FormAttributeRepository.GetAllAsync(keys, new DataQuery())).Data;

        // Each attribute goes through two steps: check whether its label key has a translation,
        // then save. Example: "#{AttributeDefinition_CI_CIName_Label}" is stripped to
        // "AttributeDefinition_CI_CIName_Label". If that key does not exist, the label becomes
        // "#{AttributeDefinition_CIName_Label}".
        foreach (var fa in formAttributes)
        {
            // Replace removes every "#{" and every "}", not just the outer pair, leaving the bare
            // key that ExistsKey checks. An attribute whose key already has a translation keeps
            // its label as it is.
            if (!(await context.TranslationRepository.ExistsKey(fa.Label.Replace("#{", string.Empty).Replace("}", string.Empty))))
            {
                // Both Replace calls act on every occurrence, but "_Asset_" only matches the
                // standalone segment. So "#{AttributeDefinition_Asset_AssetName_Label}" becomes
                // "#{AttributeDefinition_AssetName_Label}" and the "AssetName" part is untouched.
                // The new label is not checked against the translation store.
                fa.Label = fa.Label.Replace("_Asset_", "_").Replace("_CI_", "_");
            }
            
            // Sits outside the if, so every loaded attribute is passed to EditAsync, whether or
            // not its label was changed.
            await context.FormAttributeRepository.EditAsync(fa);
        }

        // Second commit, which saves the label edits from the loop above.
        await context.CommitAsync();
    }
}
