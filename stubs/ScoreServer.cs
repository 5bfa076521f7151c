// Stand-in for the game's web high-score server, which can't be had: a small HTTP listener on
// 127.0.0.1 that keeps the best score per portal_id, takes a higher score_id when one comes, and
// answers with the best score as plain text. The host points the scripts' url fields at url.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public class ScoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	readonly Dictionary<string, int> best = new Dictionary<string, int>();
	public string url { get; }

	public ScoreServer()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
		probe.Stop();
		listener.Prefixes.Add(url);
		listener.Start();
		Task.Run(Serve);
	}

	async Task Serve()
	{
		while (true)
		{
			HttpListenerContext context;
			try
			{
				context = await listener.GetContextAsync();
			}
			catch (Exception)
			{
				return;
			}
			string portal = context.Request.QueryString["portal_id"] ?? "";
			int score;
			lock (best)
			{
				best.TryGetValue(portal, out score);
				if (int.TryParse(context.Request.QueryString["score_id"], out int offered) && offered > score)
					best[portal] = score = offered;
			}
			byte[] body = Encoding.UTF8.GetBytes(score.ToString());
			context.Response.ContentType = "text/plain";
			context.Response.OutputStream.Write(body);
			context.Response.Close();
		}
	}

	public void Dispose() => listener.Close();
}
