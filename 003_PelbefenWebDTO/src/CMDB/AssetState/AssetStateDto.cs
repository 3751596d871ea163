/*
 * Read model of an asset state: a translated name with its id and TranslationDto, a color string,
 * an optional system state code and a Disabled flag.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;
using System;

namespace Pelbefen.Web.DTO.CMDB.AssetState
{
    public class AssetStateDto: BaseDto
    {
        public Guid Id { get; set; }

        public string NameTranslated { get; set; }

        public Guid? NameId { get; set; }
        public TranslationDto Name { get;  set; }

        public string Color { get; set; }

        public Guid? SystemStateCode { get; set; }

        public bool Disabled { get; set; }
    }
}
