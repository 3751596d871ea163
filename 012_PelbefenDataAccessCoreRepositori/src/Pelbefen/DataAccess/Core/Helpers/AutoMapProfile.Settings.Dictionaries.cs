/*
 * Registers AutoMapper maps between the dictionary domain models and their EF entities.
 * Definitions, values and loose data are mapped in both directions, and user conditional groups
 * are mapped both ways through ReverseMap.
 */
using LinqKit;
using Pelbefen.DataAccess.Entities.Models;
using Pelbefen.DataAccess.Entities.Models.Dictionaries;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Dictionaries;

namespace Pelbefen.DataAccess.Core.Helpers
{
    public partial class AutoMapProfile
    {
        private void MapSettingsDictionaries()
        {
            this.CreateMap<DictionaryDefinitionEF, DictionaryDefinition>();
            this.CreateMap<DictionaryDefinition, DictionaryDefinitionEF>().AddCollectionMap(m => m.Values, m => m.Values);

            this.CreateMap<DictionaryValueEF, DictionaryValue>();

            this.CreateMap<DictionaryValueUserConditionalGroup, DictionaryValueUserConditionalGroupEF>().ReverseMap();

            // DictionaryDefinitionId is ignored, so mapping a value into EF keeps whatever
            // definition id the destination entity already holds.
            this.CreateMap<DictionaryValue, DictionaryValueEF>().ForMember(c => c.DictionaryDefinitionId, c => c.Ignore());

            CreateMap<LooseData, LooseDataEF>().ReverseMap();
        }
    }
}
