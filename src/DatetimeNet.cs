using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;

public static class DateTimeNet
{
	/// <summary>
	/// Reads the HTTP Date header of a web response, which is in GMT, and blocks the calling
	/// thread. ParseExact throws if the header is missing or in another format. The page is set by
	/// the DATE_SERVER_URL environment variable, else the address below. The response is disposed,
	/// so its connection is freed for the next request.
	/// </summary>
	public static DateTime GetNistTime()
	{
		HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create (Environment.GetEnvironmentVariable ("DATE_SERVER_URL") ?? "http://www.microsoft.com");
		using WebResponse response = httpWebRequest.GetResponse ();
		string s = response.Headers ["date"];
		return DateTime.ParseExact (s, "ddd, dd MMM yyyy HH:mm:ss 'GMT'", CultureInfo.InvariantCulture.DateTimeFormat, DateTimeStyles.AssumeUniversal);
	}
}
