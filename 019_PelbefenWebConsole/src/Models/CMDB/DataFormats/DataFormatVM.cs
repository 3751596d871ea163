/*
 * Turns user format choices into .NET format strings. The base class returns null, each subclass
 * overrides GetFormatString, and Type reports the full runtime type name. The base class is bound
 * through AbstractModelBinder.
 */
using Microsoft.AspNetCore.Mvc;
using Pelbefen.Web.Console.Helpers;
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.CMDB.DataFormats
{
    [ModelBinder(typeof(AbstractModelBinder))]
    public class DataFormatVM
    {
        public DataFormatVM() { }

        public string Type => GetType().ToString();

        public virtual string GetFormatString() { return null; }
    }

    public class DateTimeFormatVM : DataFormatVM
    {
        public DateTimeFormatVM() { }

        [Required]
        public bool HideDate { get; set; }

        public override string GetFormatString()
        {
            // "t" is the standard short-time pattern, so only the time is shown; an empty string
            // leaves the value's default formatting.
            if (HideDate) { return "t"; }

            return "";
        }
    }

    public class NumericFormatPrecisionVM : DataFormatVM
    {
        public NumericFormatPrecisionVM() { }

        [Required]
        public int DigitsBeforeDot { get; set; }
        [Required]
        public int DigitsAfterDot { get; set; }

        /// <summary>
        /// Writes one '#' per digit on each side of a dot. For example, DigitsBeforeDot 2 and
        /// DigitsAfterDot 3 give "##.###". Zero on both sides gives just ".", and negative counts
        /// act like zero because the loops never run.
        /// </summary>
        public override string GetFormatString()
        {
            var fs = "";
            for (int i = 0; i < DigitsBeforeDot; i++)
            {
                fs += "#";
            }

            fs += ".";

            for (int i = 0; i < DigitsAfterDot; i++)
            {
                fs += "#";
            }

            return fs;
        }
    }
}
