/*
 * Holds the show/hide switches for the persons panel of an issue details widget. Each switch is a
 * nullable bool: the parameterless constructor, also used by JSON deserialisation, only sets the
 * panel type and leaves every switch null, while the string constructor reads saved JSON and
 * replaces each missing switch with its default, so none stays null. The two Is...Visible helpers
 * combine related switches so a view can decide whether to render a whole section.
 */
namespace Pelbefen.Web.Console.Models.Core.WidgetDefinition.IssueDetailsWidgets;
using Newtonsoft.Json;
using Pelbefen.Shared.Dashboards.Widgets;
using System.ComponentModel.DataAnnotations;

public class WidgetIssuePersonsBlockViewParametersVM : WidgetIssueDetailsPanelParametersVM
{
    [Display(Name = "Reporter organization")]
    public bool? ShowIssueReporterOrganization { get; set; }

    [Display(Name = "Reporter company")]
    public bool? ShowIssueReporterCompany { get; set; }

    [Display(Name = "Reporter")]
    public bool? ShowIssueReporter { get; set; }

    [Display(Name = "JIRA transferred by")]
    public bool? ShowJiraIssueTransferredBy { get; set; }

    [Display(Name = "Service recipient")]
    public bool? ShowIssueServiceRecipient { get; set; }

    [Display(Name = "Reporter user group")]
    public bool? ShowIssueReporterUserGroup { get; set; }

    [Display(Name = "Reporter login")]
    public bool? ShowIssueReporterUserLogin { get; set; }

    [Display(Name = "Reporter e-mail")]
    public bool? ShowIssueReporterEmail { get; set; }

    [Display(Name = "Reporter phone number")]
    public bool? ShowIssueReporterPhoneNumber { get; set; }

    [Display(Name = "Reporter address")]
    public bool? ShowIssueReporterAddress { get; set; }

    [Display(Name = "Reporter organizations list with details")]
    public bool? ShowIssueReporterOrganizationsList { get; set; }

    /// <summary>
    /// The three location structure switches feed IsReporterLocationStructureVisible; turning any
    /// one on shows that section.
    /// </summary>
    [Display(Name = "Reporter location structure")]
    public bool? ShowIssueReporterLocationStructure { get; set; }

    [Display(Name = "Reporter location structure – full path")]
    public bool? ShowIssueReporterLocationStructureFullPath { get; set; }

    [Display(Name = "Reporter location structure address")]
    public bool? ShowIssueReporterLocationStructureAddress { get; set; }

    /// <summary>
    /// The two organizational structure switches feed IsReporterOrganizationalStructureVisible.
    /// </summary>
    [Display(Name = "Reporter organizational structure")]
    public bool? ShowIssueReporterOrganizationalStructure { get; set; }

    [Display(Name = "Reporter organizational structure – full path")]
    public bool? ShowIssueReporterOrganizationalStructureFullPath { get; set; }

    [Display(Name = "Reporter organization contact")]
    public bool? ShowIssueReporterOrganizationContacts { get; set; }

    [Display(Name = "Reporter organization all contacts")]
    public bool? ShowIssueReporterOrganizationAllContacts { get; set; }

    [Display(Name = "Service recipient e-mail")]
    public bool? ShowIssueServiceRecipientEmail { get; set; }

    [Display(Name = "Service recipient phone number")]
    public bool? ShowIssueServiceRecipientPhoneNumber { get; set; }

    [Display(Name = "Service recipient location structure – full path")]
    public bool? ShowIssueServiceRecipientLocationStructureFullPath { get; set; }

    [Display(Name = "Communication channel")]
    public bool? ShowIssueCommunicationChannel { get; set; }

    [Display(Name = "Author")]
    public bool? ShowIssueAuthor { get; set; }

    [Display(Name = "Author agent")]
    public bool? ShowIssueAuthorAgent { get; set; }

    [Display(Name = "Related persons")]
    public bool? ShowIssueRelatedPersons { get; set; }

    [Display(Name = "Assignee persons")]
    public bool? ShowIssueAssigneePersons { get; set; }

    [Display(Name = "JIRA Assignee person")]
    public bool? ShowJiraIssueAssigneePersons { get; set; }

    [Display(Name = "Assignee persons jobtitle")]
    public bool? ShowIssueAssigneePersonsJobTitle { get; set; }

    [Display(Name = "Assignee groups")]
    public bool? ShowIssueAssigneeGroups { get; set; }

    [Display(Name = "Observers")]
    public bool? ShowIssueObservers { get; set; }

    [Display(Name = "Observer groups")]
    public bool? ShowIssueObserverGroups { get; set; }

    [Display(Name = "RecipientMails")]
    public bool? ShowRecipientMails { get; set; }

    [Display(Name = "RecipientMailsBcc")]
    public bool? ShowRecipientMailsBcc { get; set; }

    [Display(Name = "RecipientMailsCc")]
    public bool? ShowRecipientMailsCc { get; set; }

    public WidgetIssuePersonsBlockViewParametersVM()
    {
        PanelType = IssuePanelType.Persons;
    }

    /// <summary>
    /// The string must hold a JSON object; deserialising goes through the parameterless
    /// constructor, so PanelType stays Persons when the JSON has no PanelType key. Example:
    /// {"ShowIssueReporter":false} yields ShowIssueReporter false, ShowIssueReporterEmail true,
    /// ShowIssueReporterCompany false and PanelType Persons.
    /// </summary>
    public WidgetIssuePersonsBlockViewParametersVM(string _parmas)
    {
        var @params = JsonConvert.DeserializeObject<WidgetIssuePersonsBlockViewParametersVM>(_parmas);

        // Only PanelType and the switches of this class are copied from the parsed object.
        PanelType = @params.PanelType;
        // Each line keeps a saved value, false included, and only a missing or null switch takes
        // the default after ??. Basic reporter details default to shown, company to hidden.
        ShowIssueReporterOrganization = @params.ShowIssueReporterOrganization ?? true;
        ShowIssueReporterCompany = @params.ShowIssueReporterCompany ?? false;
        ShowIssueReporter = @params.ShowIssueReporter ?? true;
        // Jira transfer and reporter login default to hidden; the reporter user group defaults to
        // shown.
        ShowJiraIssueTransferredBy = @params.ShowJiraIssueTransferredBy ?? false;
        ShowIssueServiceRecipient = @params.ShowIssueServiceRecipient ?? true;
        ShowIssueReporterUserGroup = @params.ShowIssueReporterUserGroup ?? true;
        ShowIssueReporterUserLogin = @params.ShowIssueReporterUserLogin ?? false;
        // Reporter contact details, e-mail, phone, address and the organizations list, default to
        // shown.
        ShowIssueReporterEmail = @params.ShowIssueReporterEmail ?? true;
        ShowIssueReporterPhoneNumber = @params.ShowIssueReporterPhoneNumber ?? true;
        ShowIssueReporterAddress = @params.ShowIssueReporterAddress ?? true;
        ShowIssueReporterOrganizationsList = @params.ShowIssueReporterOrganizationsList ?? true;
        // Only the plain location structure defaults to shown; its full path and address variants
        // and both organizational structure switches default to hidden, so when the JSON sets none
        // of them IsReporterLocationStructureVisible is true and
        // IsReporterOrganizationalStructureVisible is false.
        ShowIssueReporterLocationStructure = @params.ShowIssueReporterLocationStructure ?? true;
        ShowIssueReporterLocationStructureFullPath = @params.ShowIssueReporterLocationStructureFullPath ?? false;
        ShowIssueReporterLocationStructureAddress = @params.ShowIssueReporterLocationStructureAddress ?? false;
        ShowIssueReporterOrganizationalStructure = @params.ShowIssueReporterOrganizationalStructure ?? false;
        ShowIssueReporterOrganizationalStructureFullPath = @params.ShowIssueReporterOrganizationalStructureFullPath ?? false;
        // Organization contacts default to shown, all contacts to hidden.
        ShowIssueReporterOrganizationContacts = @params.ShowIssueReporterOrganizationContacts ?? true;
        ShowIssueReporterOrganizationAllContacts = @params.ShowIssueReporterOrganizationAllContacts ?? false;
        // The extra service recipient details default to hidden even though the recipient itself
        // defaults to shown.
        ShowIssueServiceRecipientEmail = @params.ShowIssueServiceRecipientEmail ?? false;
        ShowIssueServiceRecipientPhoneNumber = @params.ShowIssueServiceRecipientPhoneNumber ?? false;
        ShowIssueServiceRecipientLocationStructureFullPath = @params.ShowIssueServiceRecipientLocationStructureFullPath ?? false;
        // Channel, author, author agent, related persons, assignee persons and assignee groups
        // default to shown; the Jira assignee and job title default to hidden.
        ShowIssueCommunicationChannel = @params.ShowIssueCommunicationChannel ?? true;
        ShowIssueAuthor = @params.ShowIssueAuthor ?? true;
        ShowIssueAuthorAgent = @params.ShowIssueAuthorAgent ?? true;
        ShowIssueRelatedPersons = @params.ShowIssueRelatedPersons ?? true;
        ShowIssueAssigneePersons = @params.ShowIssueAssigneePersons ?? true;
        ShowJiraIssueAssigneePersons = @params.ShowJiraIssueAssigneePersons ?? false;
        ShowIssueAssigneePersonsJobTitle = @params.ShowIssueAssigneePersonsJobTitle ?? false;
        ShowIssueAssigneeGroups = @params.ShowIssueAssigneeGroups ?? true;
        // Observers and observer groups default to shown.
        ShowIssueObservers = @params.ShowIssueObservers ?? true;
        ShowIssueObserverGroups = @params.ShowIssueObserverGroups ?? true;
        // All three recipient mail lists default to hidden.
        ShowRecipientMails = @params.ShowRecipientMails ?? false;
        ShowRecipientMailsBcc = @params.ShowRecipientMailsBcc ?? false;
        ShowRecipientMailsCc = @params.ShowRecipientMailsCc ?? false;
    }

    /// <summary>
    /// Uses == true so a null switch counts as off; on an instance from the parameterless
    /// constructor this returns false. Example: ShowIssueReporterLocationStructure false with
    /// ShowIssueReporterLocationStructureFullPath true returns true.
    /// </summary>
    public bool IsReporterLocationStructureVisible()
    {
        return ShowIssueReporterLocationStructure == true
            || ShowIssueReporterLocationStructureFullPath == true
            || ShowIssueReporterLocationStructureAddress == true;
    }

    /// <summary>
    /// Same null-as-off rule: true when either the plain or the full path organizational structure
    /// switch is true.
    /// </summary>
    public bool IsReporterOrganizationalStructureVisible()
    {
        return ShowIssueReporterOrganizationalStructure == true
            || ShowIssueReporterOrganizationalStructureFullPath == true;
    }
}
