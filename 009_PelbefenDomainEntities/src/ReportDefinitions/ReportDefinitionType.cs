/*
 * Defines a report type entry that ties a report type, module and business object, each stored as
 * an int, to a translated name, a hidden flag, an optional system code and an order index. Two
 * CreateSystem factories build system entries with a new Id, mhId as DralaDexId, and a translation
 * key made from the given name. The obsolete overload takes nameEn, namePl and nameDe texts, and
 * the other also takes nameEs. Neither factory sets OrderIndex, so it stays 0.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Shared.Reports;
using System;

namespace Pelbefen.Domain.Entities.ReportDefinitions
{
    public class ReportDefinitionType : BaseModel
    {
        public int ReportType { get; set; }
        public int Module { get; set; }
        public int BusinessObject { get; set; }
        public Translation Name { get; set; }
        public Guid? NameId { get; set; }
        /// <summary>
        /// The factories overwrite this default with their own hidden parameter, which is also
        /// false unless passed.
        /// </summary>
        public bool Hidden { get; set; } = false;

        public Guid? SystemCode { get; set; }

        public int OrderIndex { get; set; }


        /// <summary>
        /// The translation key depends only on name; for example, name Incidents gives
        /// ReportDefinitionType_Incidents_Name. Both overloads called with the same name therefore
        /// produce the same key.
        /// </summary>
        [Obsolete("Use method for all languages! EN/PL/DE/ES")]
        public static ReportDefinitionType CreateSystem(Guid mhId, ReportTypeEnum type, BusinessObjectType bo, ChartReportModule module, string name, string nameEn, string namePl, string nameDe, Guid systemCode, bool hidden = false)
        {
            return new ReportDefinitionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = mhId,
                ReportType = (int)type,
                BusinessObject = (int)bo,
                Module = (int)module,
                Hidden = hidden,
                Name =  Translation.CreateSystem("ReportDefinitionType_" + name + "_Name", nameEn, namePl, nameDe),
                SystemCode = systemCode
            };
        } 

        /// <summary>
        /// Same as the overload above, except that nameEs is also passed to
        /// Translation.CreateSystem.
        /// </summary>
        public static ReportDefinitionType CreateSystem(Guid mhId, ReportTypeEnum type, BusinessObjectType bo, ChartReportModule module, string name, string nameEn, string namePl, string nameDe, string nameEs, Guid systemCode, bool hidden = false)
        {
            return new ReportDefinitionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = mhId,
                ReportType = (int)type,
                BusinessObject = (int)bo,
                Module = (int)module,
                Hidden = hidden,
                Name =  Translation.CreateSystem("ReportDefinitionType_" + name + "_Name", nameEn, namePl, nameDe, nameEs),
                SystemCode = systemCode
            };
        }
    }
}
