// Stand-in for the high-score server that GameControllerScript.sendScore addresses. A small HTTP
// program: a GET with gameID, score, name, maxLevel and key keeps the score when the key is the MD5
// of gameID, score and name, as sendScore makes it, and refuses it otherwise; a GET without a score
// lists the scores kept, one a line.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

public class HighScoreServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();
	public readonly List<string> scores = new List<string>();

	public HighScoreServer(string prefix)
	{
		listener.Prefixes.Add(prefix);
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	static string Md5(string text)
	{
		return Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(text))).ToLowerInvariant();
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); } catch (Exception) { return; }
			var q = context.Request.QueryString;
			string answer;
			lock (scores)
			{
				if (q["score"] == null) answer = string.Join("\n", scores);
				else if (Md5(q["gameID"] + q["score"] + q["name"]) != q["key"]) { context.Response.StatusCode = 403; answer = "bad key"; }
				else { scores.Add(q["gameID"] + "\t" + q["score"] + "\t" + q["name"] + "\t" + q["maxLevel"]); answer = "ok"; }
			}
			Console.WriteLine(context.Request.Url + " -> " + answer);
			byte[] body = Encoding.UTF8.GetBytes(answer + "\n");
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public void Dispose() { listener.Close(); }

	static void Main(string[] args)
	{
		string prefix = args.Length > 0 ? args[0] : "http://127.0.0.1:8089/gamescores/";
		new HighScoreServer(prefix);
		Console.WriteLine("high-score server on " + prefix + "highscores.php");
		Thread.Sleep(Timeout.Infinite);
	}
}
