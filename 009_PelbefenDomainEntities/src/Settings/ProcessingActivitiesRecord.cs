using Pelbefen.Domain.Entities.Common;

namespace Pelbefen.Domain.Entities.Settings
{
    /// <summary>
    /// One entry in the GDPR record of processing activities. Every field is free text except
    /// AuthorizationRequired.
    /// </summary>
    public class ProcessingActivitiesRecord : BaseModel
    {
        // Processing activity number
        public string Number { get; set; }

        // Processing activity name
        public string Name { get; set; }

        // Data set
        public string DataSetOld { get; set; }

        // Organization charts units, for which the processing activity is carried out
        public string OrganizationalUnit { get; set; }

        // Purpose of data processing
        public string ProcessingPurpose { get; set; }

        // People categories
        public string PeopleCategories { get; set; }

        // Data category
        public string DataCategories { get; set; }

        // The legal basis for processing
        public string LegalBasis { get; set; }

        // Data source
        public string DataSource { get; set; }

        // Planned removal of data categories (deadlines)
        public string PlannedDateRemoveOfDataCategories { get; set; }

        // Co administrator
        public string CoAdministrator { get; set; }

        // Processor [process manager]
        public string Processor { get; set; }

        // Recipient categories
        public string RecipientCategories { get; set; }

        // IT system[s] used (Information services, applications)
        public string SoftwareName { get; set; }

        // Description of technical and organizational security measures
        public string SecurityMeasuresDescription { get; set; }

        // Data protection impact assessment (where applicable)
        public string DataProtectionImpactAssessment { get; set; }

        // Transfer outside the EEA
        public string Transfer { get; set; }

        // Documentation of the suitability of the safeguards
        public string TransferDocumentation { get; set; }

        // Authorization required
        public bool AuthorizationRequired { get; set; }
    }
}
