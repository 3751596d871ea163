/*
 * Stores one processing-activity record as free-text fields: number, name, unit, purpose,
 * categories, legal basis, source, processors, recipients, software, security measures, impact
 * assessment and transfer notes. It adds an authorization flag and a virtual collection of
 * document relations.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProcessingActivitiesRecordEF : HorizonEntityBase
    {
        /// <summary>
        /// Number is text, so ordinal ordering puts "10" before "9".
        /// </summary>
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
        /// Despite the name this is a string, so its values are never checked, compared or sorted
        /// as dates.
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

        public bool AuthorizationRequired { get; set; }
        public virtual ICollection<DocumentRelationEF> DocumentRelation { get; set; }

    }
}
