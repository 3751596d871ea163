/*
 * Imports person absences from a CSV file named in the action parameters into the absence
 * repository. DoActionAsync checks that the file exists, copies it into a "Copy" subfolder under a
 * time-stamped name, parses only that copy and passes the rows to ImportAbsences. ImportAbsences
 * can first remove earlier imported absences. GetRawAbsences then maps each row to a RawAbsence
 * through the configured columns, and GetPersonAbsenceFrom turns people and dates into a
 * PersonAbsence. Rows that cannot be resolved are skipped, and a row is not added when an absence
 * for the same person, start and end already exists.
 */
using HtmlAgilityPack;
using Microsoft.EntityFrameworkCore.Internal;
using Pelbefen.BusinessLogic.Services.HelpDesk.RuleActions.Common;
using Pelbefen.BusinessLogic.Tools;
using Pelbefen.DataAccess.Core;
using Pelbefen.DataAccess.Core.Context;
using Pelbefen.Domain.Entities.PersonAbsences;
using System.Linq;
using System.Text.Json;
using System.Web;
using Microsoft.Extensions.Logging;

namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class ImportPersonAbsencesAction : IRuleAction
    {
        /// <summary>
        /// These values are compared with each mapping's SourceAttributeId to find which mapping
        /// supplies which absence field.
        /// </summary>
        public const string PERSON_ATTRIBUTE_ID = "0";
        public const string ABSENCE_START_ATTRIBUTE_ID = "1";
        public const string ABSENCE_END_ATTRIBUTE_ID = "2";
        public const string SUBSTITUTE_ATTRIBUTE_ID = "3";
        public const string COMMENT_ATTRIBUTE_ID = "4";

        protected ImportPersonAbsencesActionParams _params { get; private set; }
        private readonly DAOContext context;
        private readonly ILogger<HelpDesk.Rules.RulesInvoker> logger;
        public bool IsQueuable { get; set; }

        public ImportPersonAbsencesAction(ImportPersonAbsencesActionParams _params, DAOContext context, ILogger<HelpDesk.Rules.RulesInvoker> logger)
        {
            this._params = _params;
            this.context = context;
            this.logger = logger;
        }

        public async Task DoActionAsync()
        {
            logger.LogDebug("Absences import started.");

            if (!System.IO.File.Exists(_params.FilePathAndName)) { throw new Exception("[ImportPersonAbsencesActionParams] File does not exist at the given path!"); }

            var directory = System.IO.Path.GetDirectoryName(_params.FilePathAndName);
            var fileName = System.IO.Path.GetFileName(_params.FilePathAndName);
            var destinationFolder = System.IO.Path.Combine(directory, "Copy");

            if (!System.IO.Directory.Exists(destinationFolder)) { System.IO.Directory.CreateDirectory(destinationFolder); }

            var destinationFileName = DateTime.Now.ToString("yyy_MM_dd_hh_mm_ss") + "_" + fileName;
            var destinationPathAndFileName = System.IO.Path.Combine(destinationFolder, destinationFileName);

            // The copy is made before the extension check, so a file that is not CSV still leaves
            // a copy behind when the exception below is thrown.
            System.IO.File.Copy(_params.FilePathAndName, destinationPathAndFileName);
            string[][] records = null;

            // Only a name whose extension contains ".csv" is parsed; any other extension leaves
            // records null.
            if (System.IO.Path.GetExtension(destinationPathAndFileName).Contains(".csv"))
            {
                records = ImportHelper.GetImportCSVFileContent(System.IO.File.ReadAllText(destinationPathAndFileName));
            }
            
            if (records == null) { throw new Exception("[ImportPersonAbsencesActionParams] There is no suitable file or content.!"); }
            await ImportAbsences(records);

            logger.LogDebug("Absences import completed.");
        }

        private async Task ImportAbsences(string[][] content)
        {
            // The removal is committed before any row is read, so it persists even if a later row
            // throws; the argument is the same text that GetPersonAbsenceFrom writes to CreatedBy.
            if (_params.OverwriteAbsences) 
            {
                context.PersonAbsenceRepository.RemoveAll("ImportPersonAbsencesAction");
                await context.CommitAsync();
            }
            List<RawAbsence> absences = GetRawAbsences(content);

            foreach (var absence in absences)
            {
                var newAbsence = await GetPersonAbsenceFrom(absence);
                
                if (newAbsence != null)
                {
                    // Each insertion is committed on its own, so rows already saved stay saved if
                    // a later row throws.
                    if (!await context.PersonAbsenceRepository.Exists(newAbsence.PersonId, newAbsence.AbsenceStart, newAbsence.AbsenceEnd))
                    {
                        newAbsence.Id = Guid.NewGuid();
                        await context.PersonAbsenceRepository.AddAsync(newAbsence);
                        await context.CommitAsync();
                    }
                }
            }
        }

        private List<RawAbsence> GetRawAbsences(string[][] content)
        {
            List<RawAbsence> rawAbsences = new();
            // An index stays -1 when its field is unmapped, the label does not parse, or the label
            // is not found, and the matching RawAbsence property is then left null.
            int personColumn = -1, absenceStartColumn = -1, absenceEndColumn = -1, substituteColumn = -1, commentColumn = -1;
            var header = content.ToList().FirstOrDefault();

            // Without a header, DestinationAttributeLabel must be a zero-based column number, so
            // label "2" reads the third cell. With a header, the label is matched exactly against
            // the first row, so header ["Login","From","To"] with label "From" gives column 1. An
            // empty content array makes header null, and Array.FindIndex then throws
            // ArgumentNullException.
            if (_params.FileWithoutHeader) { if (!int.TryParse(_params.Mappings.Where(x => x.SourceAttributeId == PERSON_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel, out personColumn)) { personColumn = -1; } }
            else { personColumn = Array.FindIndex(header, x => x == _params.Mappings.Where(x => x.SourceAttributeId == PERSON_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel); }

            if (_params.FileWithoutHeader) { if (!int.TryParse(_params.Mappings.Where(x => x.SourceAttributeId == ABSENCE_START_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel, out absenceStartColumn)) { absenceStartColumn = -1; } }
            else { absenceStartColumn = Array.FindIndex(header, x => x == _params.Mappings.Where(x => x.SourceAttributeId == ABSENCE_START_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel); }

            if (_params.FileWithoutHeader) { if (!int.TryParse(_params.Mappings.Where(x => x.SourceAttributeId == ABSENCE_END_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel, out absenceEndColumn)) { absenceEndColumn = -1; } }
            else { absenceEndColumn = Array.FindIndex(header, x => x == _params.Mappings.Where(x => x.SourceAttributeId == ABSENCE_END_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel); }

            if (_params.FileWithoutHeader) { if (!int.TryParse(_params.Mappings.Where(x => x.SourceAttributeId == SUBSTITUTE_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel, out substituteColumn)) { substituteColumn = -1; } }
            else { substituteColumn = Array.FindIndex(header, x => x == _params.Mappings.Where(x => x.SourceAttributeId == SUBSTITUTE_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel); }

            if (_params.FileWithoutHeader) { if (!int.TryParse(_params.Mappings.Where(x => x.SourceAttributeId == COMMENT_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel, out commentColumn)) { commentColumn = -1; } }
            else { commentColumn = Array.FindIndex(header, x => x == _params.Mappings.Where(x => x.SourceAttributeId == COMMENT_ATTRIBUTE_ID)?.FirstOrDefault()?.DestinationAttributeLabel); }

            // In header mode the first row holds column names and is dropped; otherwise every row
            // is data.
            var rows = _params.FileWithoutHeader ? content.ToList() : content.ToList().Skip(1).ToList();

            foreach (var row in rows)
            {
                var rawAbsence = new RawAbsence();
                // A row shorter than a mapped index throws IndexOutOfRangeException and ends the
                // import.
                if (personColumn >= 0) { rawAbsence.Person = row[personColumn]; }
                if (absenceStartColumn >= 0) { rawAbsence.AbsenceStart = row[absenceStartColumn]; }
                if (absenceEndColumn >= 0) { rawAbsence.AbsenceEnd = row[absenceEndColumn]; }
                if (substituteColumn >= 0) { rawAbsence.Substitute = row[substituteColumn]; }
                if (commentColumn >= 0) { rawAbsence.Comment = row[commentColumn]; }

                rawAbsences.Add(rawAbsence);
            }

            return rawAbsences;
        }

        private async Task<PersonAbsence> GetPersonAbsenceFrom(RawAbsence absence)
        {
            PersonAbsence newAbsence = new();
            // A value containing "@" is looked up as a mail address and anything else as a login;
            // a missing person is looked up as an empty login.
            var person = absence.Person ?? "";
            Guid? personId = person.Contains("@") ? await context.PersonDAORepository.GetPersonIdByMail(person) : await context.PersonDAORepository.GetPersonIdByLogin(person);

            // A null result makes ImportAbsences skip the row without logging. This happens when
            // the person is unknown or when either date fails DateTime.TryParse under the current
            // culture.
            if (personId is null) { return null; }
            if (!DateTime.TryParse(absence.AbsenceStart, out var aStart)) { return null; }
            if (!DateTime.TryParse(absence.AbsenceEnd, out var aEnd)) { return null; }

            var substitute = absence.Substitute ?? "";
            // An empty or unknown substitute does not reject the row; whatever the lookup returns,
            // null included, is stored as SubstituteId.
            Guid? substituteId = substitute.Contains("@") ? await context.PersonDAORepository.GetPersonIdByMail(substitute) : await context.PersonDAORepository.GetPersonIdByLogin(substitute);


            newAbsence.PersonId = (Guid)personId;
            newAbsence.AbsenceStart = aStart;
            newAbsence.AbsenceEnd = aEnd;
            newAbsence.SubstituteId = substituteId;
            newAbsence.Comment = absence.Comment;
            newAbsence.AbsenceTypeId = _params.AbsenceTypeId;
            newAbsence.CreatedBy = "ImportPersonAbsencesAction";

            return newAbsence;
        }

        /// <summary>
        /// Holds the unparsed cell text of one row until GetPersonAbsenceFrom validates it.
        /// </summary>
        public class RawAbsence
        {
            public string Person { get; set; }
            public string AbsenceStart { get; set; }
            public string AbsenceEnd { get; set; }
            public string Substitute { get; set; }
            public string Comment { get; set; }
        }



        public Task AddToQueueAsync()
        {
            return null;
        }

    }


}
