/*
 * Holds eight independent search strings as plain properties, with no logic linking or checking
 * them.
 */
namespace BelraTro
{
	public class SearchBar
	{
		public string SearchBarText1 { get; set; }
		public string SearchBarText2 { get; set; }
		public string SearchBarText3 { get; set; }
		public string SearchBarText4 { get; set; }
		public string SearchBarText5 { get; set; }
		public string SearchBarText6 { get; set; }
		public string SearchBarText7 { get; set; }
		public string SearchBarText8 { get; set; }
	}
}
