// Stand-in for BREAK PRO's web servers (register_email.php, register_lic.php, departments.php), on
// 127.0.0.1 at the port it is given. It issues and renews no licence: every such request is refused.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

public static class server
{
	public static void Main(String[] args)
	{
		Start(int.Parse(args[0]));
		Console.WriteLine("server stand-in on http://127.0.0.1:" + args[0]);
		Thread.Sleep(Timeout.Infinite);
	}

	public static void Start(int iPort)
	{
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + iPort + "/");
		listener.Start();
		new Thread(() => { while(true) Answer(listener.GetContext()); }) { IsBackground = true }.Start();
	}

	static void Answer(HttpListenerContext context)
	{
		String sPage = Path.GetFileName(context.Request.Url.AbsolutePath);
		String sEmail = context.Request.QueryString["email"] ?? "";
		String sAnswer = "status:refused";

		if("register_email.php" == sPage && null == context.Request.QueryString["pin"])
		{
			sAnswer = sEmail.Contains("@") ? "status:pinsent" : "status:invalidemail";
			context.Response.StatusCode = sEmail.Contains("@") ? 200 : 400;
		}
		else if("departments.php" == sPage)
		{
			// departments.txt beside the server: a line <licence id>=<departments> a company
			String sLine = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "departments.txt")).FirstOrDefault(s => s.StartsWith(context.Request.QueryString["input"] + "="));
			sAnswer = null == sLine ? "" : sLine.Substring(sLine.IndexOf('=') + 1);
		}
		byte[] data = Encoding.UTF8.GetBytes(sAnswer);
		context.Response.OutputStream.Write(data, 0, data.Length);
		context.Response.Close();
	}
}
