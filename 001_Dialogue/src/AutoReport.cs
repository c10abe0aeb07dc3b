using System.Net;
using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// Submits error reports as query parameters of a blocking GET request.
/// </summary>
public static class AutoReport
{
	public static void SubmitBug (string errorDescription)
	{
		SubmitBug (errorDescription, string.Empty);
	}

	public static void SubmitBug (string errorDescription, string extraInfo)
	{
		// Nothing is sent from the editor.
		if (!Application.isEditor) {
			using WebClient wc = new WebClient ();

			wc.QueryString.Add ("Description", errorDescription);
			// Extra is omitted only when exactly empty; a null value is still added.
			if (extraInfo != string.Empty) {
				wc.QueryString.Add ("Extra", extraInfo);
			}
			wc.QueryString.Add ("ScoutUserName", "Scout");
			wc.QueryString.Add ("ScoutProject", "AutoReports");
			wc.QueryString.Add ("ScoutArea", "Misc");
			wc.QueryString.Add ("ForceNewBug", "0");

			// The call blocks until the server answers and throws on network failure; the response
			// is discarded.
			wc.DownloadData ("http://203.0.113.10/fogbugz/scoutSubmit.asp");
		}
	}

	/// <summary>
	/// Returns the Success message, else the Error message, else "Unknown page format".
	/// </summary>
	private static string ParseResult (string result)
	{
		// Let's look at the result of our sortie to FogBugz. It'll be either a SUCCESS or an ERROR(1).. but
		// if there's a firewall, an OPERATION TIMED OUT may happen. Let's look at the output and see!

		Match m = Regex.Match (result, @"<Success>(?<message>.*)</Success>", RegexOptions.IgnoreCase);

		if (m.Success) {
			return m.Groups ["message"].Value;
		} else {
			m = Regex.Match (result, @"<Error>(?<message>.*)</Error>", RegexOptions.IgnoreCase);
			if (m.Success) {
				return m.Groups ["message"].Value;
			} else {
				return "Unknown page format";
			}
		}
	}
}
