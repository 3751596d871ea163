/*
 * Holds one text in seven languages; the parameterless constructor leaves every language null so
 * the property setters can fill them afterwards.
 */
namespace Pelbefen.BusinessLogic.Common.Models.DataSeeding
{
	public class GeneralTraslationEntry(string pl, string en, string de, string eS, string fR, string vI, string nL)
	{
		/// <summary>
		/// Chains to the primary constructor with null! for all seven arguments.
		/// </summary>
		public GeneralTraslationEntry() : this(null!, null!, null!, null!, null!, null!, null!)
		{
		}

		public string PL { get; set; } = pl;
		public string EN { get; set; } = en;
		public string DE { get; set; } = de;
		public string ES { get; set; } = eS;
		public string FR { get; set; } = fR;
		public string VI { get; set; } = vI;
		public string NL { get; set; } = nL;


    }
}
