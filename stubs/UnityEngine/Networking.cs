// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): a real HTTP GET, sent to the server that the
// setting BREAKPRO_SERVER names (e.g. http://127.0.0.1:8080) in place of the URL's scheme and host.
// With the setting unset, every request fails as a network error, as with no network.
using System;
using System.IO;
using System.Net;

namespace UnityEngine.Networking
{
	public class DownloadHandler
	{
		public String text = "";
	}

	public class UnityWebRequest
	{
		String sUrl;
		public int timeout = 0;
		public bool isNetworkError = false;
		public bool isHttpError = false;
		public String error = null;
		public DownloadHandler downloadHandler = new DownloadHandler();

		public static UnityWebRequest Get(String sUrl)
		{
			return(new UnityWebRequest { sUrl = sUrl });
		}

		public AsyncOperation Send()
		{
			String sServer = Environment.GetEnvironmentVariable("BREAKPRO_SERVER");
			if(String.IsNullOrEmpty(sServer))
			{
				isNetworkError = true;
				error = "Cannot resolve destination host";
				return(new AsyncOperation());
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(sServer.TrimEnd('/') + new Uri(sUrl).PathAndQuery);
			request.Timeout = timeout * 1000;
			request.Proxy = null;
			try
			{
				using(WebResponse response = request.GetResponse())
				{
					downloadHandler.text = new StreamReader(response.GetResponseStream()).ReadToEnd();
				}
			}
			catch(WebException e)
			{
				HttpWebResponse response = e.Response as HttpWebResponse;
				isHttpError = null != response;
				isNetworkError = !isHttpError;
				error = isHttpError ? "HTTP/1.1 " + (int)response.StatusCode + " " + response.StatusDescription : e.Message;
			}
			return(new AsyncOperation());
		}
	}
}
