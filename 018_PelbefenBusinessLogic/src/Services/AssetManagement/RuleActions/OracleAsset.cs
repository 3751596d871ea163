/*
 * A behaviour-free data carrier whose properties mirror upper-case column names one to one. Most
 * are strings. Dates, the quantity and the two money-style amounts are nullable, so a missing
 * column value stays null instead of becoming a default such as zero or DateTime.MinValue. Any
 * code mapping rows into it must match these exact property names.
 */
using Pelbefen.BusinessLogic.Common.Services;
using Pelbefen.DataAccess.Core.Context;
using System;

namespace Pelbefen.BusinessLogic.Services.AssetManagement.RuleActions
{
    public class OracleAsset
    {
        public string MIEJSCE_UZYTKOWANIA { get; set; }
        public string NAZWA_MIEJSCA { get; set; }
        public string PODGRUPA_RODZ { get; set; }
        public string NAZWA_PODGRUPY { get; set; }
        public string NR_INWENTARZOWY { get; set; }
        public string STARY_NR_INWENTARZOWY { get; set; }
        public string NAZWA_SKLADNIKA_MT { get; set; }
        public string NAZWA_CZESCI { get; set; }
        public string FK_NR_SERYJNY_CZESCI { get; set; }
        /// <summary>
        /// The five date properties are nullable, so rows without a date bind as null.
        /// </summary>
        public DateTime? DATA_ZAKUPU { get; set; }
        public string DOKUMENT_ZAKUPU { get; set; }
        public DateTime? DATA_PRZYJECIA { get; set; }
        public string CHARAKTERYSTYKA_ST { get; set; }
        public string CHARAKTERYSTYKA { get; set; }
        public string ZLIKWIDOWANA { get; set; }
        public DateTime? DATA_LIKWIDACJI { get; set; }
        public string NR_PROT_ODBIORU { get; set; }
        public DateTime? DATA_ODBIORU { get; set; }
        public string NR_DOW_DOST { get; set; }
        public DateTime? DATA_DOSTAWY { get; set; }
        /// <summary>
        /// The numeric properties are nullable, keeping an empty column distinct from an actual
        /// zero.
        /// </summary>
        public int? ILOSC { get; set; }
        public double? CENA_JEDNOSTKOWA { get; set; }
        public double? WARTOSC_POCZATKOWA { get; set; }

    }
}
