/*
 * Catalogues rule action types. Each has a code, a technical name of at most 255 characters, a
 * translated display name, a module, an optional business object and a decimal sort order. The two
 * static factories build system entries and differ only in how many languages the name receives.
 */
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using System;

namespace Pelbefen.Domain.Entities.HelpDesk
{
	public class RuleActionType : BaseModel
	{
		public int ActionCode { get; set; }
		[System.ComponentModel.DataAnnotations.MaxLength(255)]
		public string ActionName { get; set; }
		public Translation Name { get; set; }
		public Guid? NameId { get; set; }
		public decimal OrderIndex { get; set; }
		public MHModule Module { get; set; }
		public int? BusinessObject { get; set; }
		public bool Hidden { get; set; }


		/// <summary>
		/// Marked obsolete: it fills four languages, where the next overload fills seven.
		/// </summary>
		[Obsolete]
		public static RuleActionType CreateSystem(Guid dralaDexId, string actName, RuleActionTypeEnum actCode, MHModule module, BusinessObjectType businessObject, string nameEn, string namePl, string nameDe, string nameEs, decimal orderIndex, bool hidden = false)
		{
			return new RuleActionType
			{
				Id = Guid.NewGuid(),
				DralaDexId = dralaDexId,
				ActionName = actName, ActionCode = (int)actCode,
				Module = module,
				BusinessObject = (int)businessObject,
				OrderIndex = orderIndex,
				Hidden = hidden,
				Name = Translation.CreateSystem("RuleActionType_Name_" + actCode.ToString(), nameEn, namePl, nameDe, nameEs),
			};
		}

        /// <summary>
        /// Each call gets a fresh Id, but the translation key depends only on actCode through the
        /// enum's ToString, so two types built with the same code share one key. The enum arguments
        /// are stored as ints, so BusinessObject is never null when built here.
        /// </summary>
        public static RuleActionType CreateSystem(Guid dralaDexId, string actName, RuleActionTypeEnum actCode, MHModule module, BusinessObjectType businessObject, string nameEn, string namePl, string nameDe, string nameEs, string nameFr, string nameVi, string nameNl, decimal orderIndex, bool hidden = false)
        {
            return new RuleActionType
            {
                Id = Guid.NewGuid(),
                DralaDexId = dralaDexId,
                ActionName = actName,
                ActionCode = (int)actCode,
                Module = module,
                BusinessObject = (int)businessObject,
                OrderIndex = orderIndex,
                Hidden = hidden,
                Name = Translation.CreateSystem("RuleActionType_Name_" + actCode.ToString(), nameEn, namePl, nameDe, nameEs, nameFr, nameVi, nameNl),
            };
        }
    }
}
