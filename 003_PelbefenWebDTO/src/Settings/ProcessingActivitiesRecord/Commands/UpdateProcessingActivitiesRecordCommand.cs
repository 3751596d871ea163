/*
 * Update request for a processing activities record entry, matching the create request field for
 * field.
 */
using Pelbefen.Web.DTO.Common.Commands;

namespace Pelbefen.Web.DTO.Settings.ProcessingActivitiesRecord.Commands;

public class UpdateProcessingActivitiesRecordCommand : UpdateCommand
{
    public string Number { get; set; }
    public string Name { get; set; }
    public string DataSetOld { get; set; }
    public string OrganizationalUnit { get; set; }
    public string ProcessingPurpose { get; set; }
    public string PeopleCategories { get; set; }
    public string DataCategories { get; set; }
    public string LegalBasis { get; set; }
    public string DataSource { get; set; }
    /// <summary>
    /// The planned removal date is free text, so a caller may send any string and this type checks
    /// no format.
    /// </summary>
    public string PlannedDateRemoveOfDataCategories { get; set; }
    public string CoAdministrator { get; set; }
    public string Processor { get; set; }
    public string RecipientCategories { get; set; }
    public string SoftwareName { get; set; }
    public string SecurityMeasuresDescription { get; set; }
    public string DataProtectionImpactAssessment { get; set; }
    public string Transfer { get; set; }
    public string TransferDocumentation { get; set; }
    /// <summary>
    /// Defaults to false when the sender leaves it out, because a bool has no null state.
    /// </summary>
    public bool AuthorizationRequired { get; set; }
}
