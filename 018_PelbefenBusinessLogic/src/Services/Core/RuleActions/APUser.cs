/*
 * One row read from the source view, with every column held as a string.
 */
namespace Pelbefen.BusinessLogic.Services.Core.RuleActions
{
    public class APUser
    {
        /// <summary>
        /// This is the only column read without a DBNull check, and it is the key used to match
        /// persons and logins.
        /// </summary>
        public string Login { get; set; }
        public string Segemnt { get; set; }
        public string Odbiorca { get; set; }
        public string Symbol { get; set; }
        public string NIP { get; set; }
        public string ID_Kierunk { get; set; }
        public string Email_Finansowy { get; set; }
        public string Telefon { get; set; }
        public string Email { get; set; }
        public string Blokada { get; set; }
    }
}
