/*
 * Asset state read model holding the name both as ready text in NameTranslated and as the
 * translation record with its Guid, plus an optional SystemStateCode Guid.
 */
using Pelbefen.Web.DTO.Common;
using Pelbefen.Web.DTO.Settings.Translation;

namespace Pelbefen.Web.DTO.CMDB.PhysicalInventoryAssetState
{
    public class PhysicalInventoryAssetStateDto : BaseDto
    {
        public Guid Id { get; set; }
        public string NameTranslated { get; set; } = default!;

        public Guid? NameId { get; set; }
        public TranslationDto Name { get; set; } = default!;
        public Guid? SystemStateCode { get; set; }
    }
}
