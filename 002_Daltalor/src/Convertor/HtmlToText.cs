using System.Text.RegularExpressions;

namespace Convertor
{
	/// <summary>
	/// Turns the HTML the chat builds or receives into the plain text the chat view shows: line
	/// breaks and block ends become new lines, image tags their alt text, other tags go, and
	/// entities are decoded.
	/// </summary>
	public static class HtmlToText
	{
		public static string Convert(string html)
		{
			if (string.IsNullOrEmpty(html))
				return string.Empty;
			string text = Regex.Replace(html, @"<br\s*/?>|</div>|</p>", "\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<img[^>]*\balt\s*=\s*['""]([^'""]*)['""][^>]*>", "$1", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, @"<[^>]*>", "");
			return System.Net.WebUtility.HtmlDecode(text).Replace("&apos;", "'");
		}
	}
}
