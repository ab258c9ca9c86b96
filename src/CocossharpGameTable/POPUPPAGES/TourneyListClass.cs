/*
 * Pairs a header name string with a value string; both are settable.
 */
namespace OBDAVEL.Views.CocossharpGameTable.POPUPPAGES
{
	public class TourneyListClass
	{
		public string HeaderName { get; set; }
		public string Value { get; set; }
	}
}
