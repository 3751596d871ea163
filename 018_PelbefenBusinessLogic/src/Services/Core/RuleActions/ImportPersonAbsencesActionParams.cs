/*
 * Holds settings for importing person absences from a file: absence type, file path, header and
 * overwrite flags, and source-to-destination attribute mappings.
 */
namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class ImportPersonAbsencesActionParams
    {
        public Guid AbsenceTypeId { get; set; }
        public string FilePathAndName { get; set; }
        public bool FileWithoutHeader { get; set; }
        public bool OverwriteAbsences { get; set; }
        public List<DataSourceAttributePairParam> Mappings { get; set; }

        public class DataSourceAttributePairParam
        {
            public string SourceAttributeId { get; set; }
            public string DestinationAttributeLabel { get; set; }
        }
    }
}
