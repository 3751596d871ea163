/*
 * Describes a dictionary with its values and filters those values for a picker. Hidden values drop
 * out unless they match the current selection, so a saved hidden choice still shows. A null Values
 * list makes every overload throw inside Where.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pelbefen.Web.DTO.Common;

namespace Pelbefen.Web.DTO.Settings.Dictionary
{
    public class DictionaryDefinitionDto : BaseDto
    {
        public Guid Id { get; set; }

        public string Name { get; set; }

        public List<DictionaryValueDto> Values { get; set; }

        public bool IsTree { get; set; }

        public int DictionaryValueType { get; set; }

        public Guid? SystemDictionaryCode { get; set; }

        /// <summary>
        /// Keeps the original order and returns a new list; for example, with A visible, B hidden
        /// and C hidden, selection "B" gives [A, B].
        /// </summary>
        public List<DictionaryValueDto> GetValuesForSelection(string selectedValue) => Values.Where(x => !x.HiddenForSelection || x.Value == selectedValue).ToList();

        /// <summary>
        /// A null selection also keeps hidden values whose Id is null, because null equals null for
        /// nullable Guids.
        /// </summary>
        public List<DictionaryValueDto> GetValuesForSelection(Guid? selectedValueId) => Values.Where(x => !x.HiddenForSelection || x.Id == selectedValueId).ToList();

        /// <summary>
        /// A null list yields only visible values; an entry without an Id is compared as
        /// Guid.Empty.
        /// </summary>
        public List<DictionaryValueDto> GetValuesForSelection(List<Guid> selectedValueIds) => selectedValueIds == null ? Values.Where(x => !x.HiddenForSelection).ToList() : Values.Where(x => !x.HiddenForSelection || selectedValueIds.Contains(x.Id ?? Guid.Empty)).ToList();

        /// <summary>
        /// Contains compares strings exactly, so "b" does not match "B".
        /// </summary>
        public List<DictionaryValueDto> GetValuesForSelection(List<string> selectedValues) => selectedValues == null ? Values.Where(x => !x.HiddenForSelection).ToList() : Values.Where(x => !x.HiddenForSelection || selectedValues.Contains(x.Value)).ToList();
    }
}
