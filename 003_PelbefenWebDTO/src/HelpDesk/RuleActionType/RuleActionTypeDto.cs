/*
 * Read model of a rule action type. It holds the code, the names as plain text and as a
 * translation with key, a decimal order index, the module and a hidden flag.
 */
using Pelbefen.Shared;
using Pelbefen.Shared.Common;
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.DTO.HelpDesk.RuleActionType
{
    public class RuleActionTypeDto : BaseDto
    {
        public Guid Id { get; set; }

        public int ActionCode { get; set; }

        [MaxLength(ConstraintConstant.TextLength2)]
        public string ActionName { get; set; }

        public string NameTranslated { get; set; }

        public TranslationDto Name { get; set; }

        public Guid? NameId { get; set; }

        public decimal OrderIndex { get; set; }

        /// <summary>
        /// Typed as MHModule here, while the rule action commands and queries carry Module as a
        /// plain int.
        /// </summary>
        public MHModule Module { get; set; }

        public bool Hidden { get; set; }
    }
}
