using System;
using Pelbefen.Domain.Entities.Common;
using Pelbefen.Domain.Entities.Configurations;
using System.ComponentModel.DataAnnotations;
using Pelbefen.Domain.Entities.Translations;
using Pelbefen.Shared;
using Pelbefen.Shared.Reports;

namespace Pelbefen.Domain.Entities.AssetManagement.AssetCITypes
{
    /// <summary>
    /// Configuration item type in a tree; the Old string fields sit beside their translated
    /// replacements.
    /// </summary>
    public class AssetCIType : TreeStructure<AssetCIType>, INameable
    {
        public string NameOld { get; set; }

        public Translation Name { get; set; }
        public Guid? NameId { get; set; }

        public Guid? IconFileResourceId { get; set; }

        [StringLength(500)]
        public string DescriptionOld { get; set; }

        public Translation Description { get; set; }
        public Guid? DescriptionId { get; set; }

        /// <summary>
        /// CIT was created by Administrator by default, user can crate them but can not delete system types
        /// </summary>
        public bool UserDefined { get; set; }

        public Guid? SystemTypeCode { get; set; }

        /// <summary>
        /// This is the number used for automatic naming schemes
        /// </summary>
        public int LastAutoNumber { get; set; }

        /// <summary>
        /// Naming scheme to be followed ( %TypeAuto% %Auto%
        /// </summary>
        public string Mask { get; set; }

        /// <summary>
        /// 0 - Not available ( used for non tangible CIs)
        /// 1 - Standard
        /// </summary>
        public int AwailableForAssetCI { get; set; }

        public string FullPathNameOld { get; set; }

        public Translation FullPathName { get; set; }
        public Guid? FullPathNameId { get; set; }

        public string Icon { get; set; }

        /// <summary>
        /// Using this inportance type can be selected for CI to get importnace by default
        /// </summary>
        public int Importance { get; set; }

        /// <summary>
        /// when this CI type is loaded how many hierarchy levels should be loaded
        /// ( if this CIType is self identyfing contentner then we need a couple more levels of children
        /// </summary>
        public int HierarchyDepthToLoad { get; set; }

        /// <summary>
        /// Mask used to diplay values in the CI list ( which CI attribute should be concatenated to be shown as display value in CI list, normally name, but can contact model producer)
        /// </summary>
        public string AssetListDisplayValueMask { get; set; }



        public bool IsRemoteConnectionPossible { get; set; } = false;

        /// <summary>
        /// Code to be used by some intergration modules to find this certain CIType
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Fills the mask and advances two counters: the shared one in conf and this type's
        /// LastAutoNumber.
        /// </summary>
        public string GenerateNextNumber(ref Configuration conf)
        {
            // conf.Value must hold an integer; a non-number throws FormatException before anything
            // changes.
            int auto = int.Parse(conf.Value) + 1;
            string mask = Mask.Replace("%Auto%", auto.ToString(), StringComparison.OrdinalIgnoreCase);
            // LastAutoNumber is incremented even when the mask has no %TypeAuto%, so the caller
            // must save this type too.
            mask = mask.Replace("%TypeAuto%", (++LastAutoNumber).ToString(), StringComparison.OrdinalIgnoreCase);
            // Date parts use local time and are not zero-padded; for example, March 5 gives %mm% 3
            // and %dd% 5.
            mask = mask.Replace("%yyyy%", DateTime.Now.Year.ToString(), StringComparison.OrdinalIgnoreCase);
            mask = mask.Replace("%mm%", DateTime.Now.Month.ToString(), StringComparison.OrdinalIgnoreCase);
            mask = mask.Replace("%dd%", DateTime.Now.Day.ToString(), StringComparison.OrdinalIgnoreCase);

            // The shared counter is written back only after the mask has been built, so a throw
            // leaves it unchanged.
            conf.Value = auto.ToString();

            return mask;
        }

        /// <summary>
        /// Name must be loaded, otherwise this throws NullReferenceException.
        /// </summary>
        public string GetName(LanguageCode languageCode)
        {
            return Name.GetText(languageCode);
        }
    }
}
