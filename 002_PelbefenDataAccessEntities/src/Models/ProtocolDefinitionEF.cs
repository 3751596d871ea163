/*
 * Defines a protocol template with per-language translations, two optional report files, integer
 * type codes, a numbering mask and counter, an order index and parameters stored as text.
 */
using System;
using System.Collections.Generic;

namespace Pelbefen.DataAccess.Entities.Models
{
    public class ProtocolDefinitionEF : HorizonEntityBase
	{
		/// <summary>
		/// Not created in a constructor, so it is null on a new instance until assigned or loaded.
		/// </summary>
		public List<ProtocolTranslationEF> ProtocolTranslations { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public int Type { get; set; }
		public int DataType { get; set; }

		public Guid? ReportFileId { get; set; }
		public FileResourceEF ReportFile { get; set; }

		public Guid? VendorReportFileId { get; set; }
		public FileResourceEF VendorReportFile { get; set; }

		public Guid? SystemCode { get; set; }

		public string Mask { get; set; }
		public int AutoNumber { get; set; }
		public bool Custom { get; set; }
		public int OrderIndex { get; set; }
		public string ProtocolParameters { get; set; }
    }
}
