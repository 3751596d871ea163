using Pelbefen.BusinessLogic.Services.Settings;
using Pelbefen.Shared;

namespace Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;


public partial class IssueAction
{
    /// <summary>
    /// Get Organization name by OrganizationId
    /// </summary>
    private async Task<string> GetOrganizationName(Guid? id)
    {
        // Without an organization, templates get empty text instead of a lookup.
        if (id is null) return string.Empty;
        return await context.OrganizationsRepository.GetOrganizationName(id.Value);
    }
    private async Task<string> GetSLADueDate(Guid issueId, SLADefinitionAction slaAction)
    {
        DateTime? slaDueTime = await context.IssueSLARepository.GetIssueSLADueTime(issueId, slaAction);

        if (slaDueTime is not null)
        {
            // Formatted with the current culture's date and time pattern.
            return slaDueTime.ToString();
        }
        return string.Empty;
    }
    private async Task<string> GetSLARemainingTimeMin(Guid issueId, SLADefinitionAction slaAction)
    {
        // The nullable cast throws when no remaining time exists. Minutes are truncated toward
        // zero, so 150 seconds gives "2".
        int slaRemainingTimeMinutes = (int)TimeSpan.FromSeconds((long)await context.IssueSLARepository.GetIssueSLARemainingTimeInSeconds(issueId, slaAction)).TotalMinutes;
        return $"{slaRemainingTimeMinutes}";
    }
    private async Task<string> GetSLARemainingTime_H_Min(Guid issueId, SLADefinitionAction slaAction)
    {
        long? slaRemainingTimeSeconds = await context.IssueSLARepository.GetIssueSLARemainingTimeInSeconds(issueId, slaAction);
        // A missing remaining time makes Value throw rather than produce an empty string.
        TimeSpan ts = TimeSpan.FromSeconds(slaRemainingTimeSeconds.Value);
        // The sign is printed once, before the hours, so 5400 seconds gives "01:30", -5400 gives
        // "-01:30" and -1800 gives "-00:30".
        return String.Format("{0}{1:00}:{2:00}", ts < TimeSpan.Zero ? "-" : "", Math.Abs((int)ts.TotalHours), Math.Abs((int)ts.Minutes));
    }
    private async Task<string> GetDictionaryValueFullPathValue(Guid id, LanguageCode languageCode)
    {

        // Fetch full path of Dictionary-value (e.g. Dictionary1/SubDictionary1/SubDictionary2/SubDictionary3/SubDictionary4=FINANCE)
        string fullPathValue = await context.DictionaryValueRepository.GetFullPathValue(id);
        
        // Translate parts of the path like SubDictionary1, SubDictionary2, ...
        int tries = 10; // this is here just to handle a failsafe for situations where any translation contains #{ which may cause infinity loop.
        // tries is decremented after the check, so at most 10 translation passes run. A path still
        // holding unresolved placeholders after that is returned as it is.
        while (fullPathValue.Contains("#{") && tries-- > 0)
        {
            fullPathValue = await new TranslationService(context, null).TranslateAsync(fullPathValue, languageCode);
        }
            
        return fullPathValue;
    }
    private async Task<string> GetIssueReporterEmail(Guid issueId)
    {
        // Get only the emails that are as the Issue.ReporterId-related email.
        string reporterEmail = await context.IssueRepository.GetIssueReporterEmail(issueId);
        // An empty stored address counts as missing and falls through to the reporter lookup.
        if (!string.IsNullOrEmpty(reporterEmail)) return reporterEmail;

        // If Person/user email exists then use that instead of simple E-Mail of the reporter saved within the issue (IssueReporterId).
        Guid? reporterId = await context.IssueRepository.GetIssueReporterId(issueId);
        // Once a reporter is set, the author email is never tried, even if the reporter has no
        // email and the result is null.
        if (reporterId != null) return (await GetEmails(new List<Guid>() { reporterId.Value })).FirstOrDefault();

        // Otherwise just use the main email field.
        return await context.IssueRepository.GetIssueAuthorEmail(issueId);
    }
    private async Task<string> GetIssueReporterPhone(Guid issueId)
    {
        // If a Person/user is set as the reporter of the issue then use its mobile phone number.
        Guid? reporterId = await context.IssueRepository.GetIssueReporterId(issueId);
        if (reporterId is not null) return (await GetMobilePhoneNumbers(new List<Guid>() { reporterId.Value })).FirstOrDefault();

        return string.Empty;
    }
}
