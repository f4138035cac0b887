/*
 * Builds application/x-www-form-urlencoded bodies from key/value pairs and sends blocking POST or
 * GET requests with HttpWebRequest, returning the whole response body as a string. Both POST
 * overloads encode the body as UTF-8 and set ContentLength before writing it.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web;

namespace PrivoNo.Utils
{
	internal static class HTTPUtils
	{
		public static string DictionaryToQueryString(Dictionary<string, string> post)
		{
			List<string> pairs = new List<string>();
			foreach (KeyValuePair<string, string> item in post)
			{
				// For example, {"a": "b c", "x": "1"} gives a=b+c&x=1, with no trailing separator;
				// an empty dictionary gives an empty string.
				pairs.Add(item.Key + "=" + HttpUtility.UrlEncode(item.Value));
			}
			return string.Join("&", pairs);
		}

		public static string POST(System.Uri URL, string dataToSend)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
			byte[] bytes = Encoding.UTF8.GetBytes(dataToSend);
			httpWebRequest.Method = "POST";
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			// The length is the UTF-8 byte count, not the character count, so a body containing a
			// two-byte character such as é is measured correctly.
			httpWebRequest.ContentLength = bytes.Length;
			using (Stream stream = httpWebRequest.GetRequestStream())
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			using HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			return new StreamReader(httpWebResponse.GetResponseStream()).ReadToEnd();
		}

		/// <summary>
		/// As in DictionaryToQueryString, only values are URL-encoded; the body ends with a
		/// trailing "&amp;".
		/// </summary>
		public static string POST(System.Uri URL, Dictionary<string, string> dataToSend)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
			string body = "";
			foreach (KeyValuePair<string, string> item in dataToSend)
			{
				body = body + item.Key + "=" + HttpUtility.UrlEncode(item.Value);
				body += "&";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			httpWebRequest.Method = "POST";
			httpWebRequest.ContentType = "application/x-www-form-urlencoded";
			httpWebRequest.ContentLength = bytes.Length;
			using (Stream stream = httpWebRequest.GetRequestStream())
			{
				stream.Write(bytes, 0, bytes.Length);
			}
			using HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			return new StreamReader(httpWebResponse.GetResponseStream()).ReadToEnd();
		}

		public static string GET(System.Uri URL)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(URL);
			using HttpWebResponse httpWebResponse = (HttpWebResponse)httpWebRequest.GetResponse();
			return new StreamReader(httpWebResponse.GetResponseStream()).ReadToEnd();
		}
	}
}
