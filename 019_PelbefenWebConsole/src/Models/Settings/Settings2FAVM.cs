/*
 * Holds the two-factor switch, its key and QR code URI, and a GenerateNewCode flag; only Enable2FA
 * has a display label.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Pelbefen.Web.Console.Models.Settings
{
    public class Settings2FAVM
    {
        [Display(Name = "Enable 2 Factor Authentication")]
        public bool Enable2FA { get; set; }
        public string Key2FA { get; set; }
        public string QrCode2FAUri { get; set; }
        public bool GenerateNewCode { get; set; }
    }
}
