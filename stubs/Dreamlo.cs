// Stand-in for dreamlo, the leaderboard web service: an HTTP server on loopback that keeps its boards in memory.
// {privateCode}/add/{name}/{score} keeps the name's best score; {publicCode}/pipe/{n} lists the top n as name|score lines.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public class Dreamlo {
	HttpListener listener = new HttpListener();
	string[] privateCodes;
	string[] publicCodes;
	Dictionary<string, int>[] boards;

	public Dreamlo (int port, string[] privateCodes, string[] publicCodes) {
		this.privateCodes = privateCodes;
		this.publicCodes = publicCodes;
		boards = privateCodes.Select(code => new Dictionary<string, int>()).ToArray();
		listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/", port));
		listener.Start();
		Task.Run(async () => {
			while (true) {
				Answer(await listener.GetContextAsync());
			}
		});
	}

	void Answer (HttpListenerContext context) {
		string[] parts = context.Request.RawUrl.Split('/');
		int n = parts.Length;
		int number;
		string answer = null;
		lock (boards) {
			if (n > 4 && parts[n - 3] == "add" && privateCodes.Contains(parts[n - 4]) && int.TryParse(parts[n - 1], out number)) {
				Dictionary<string, int> board = boards[Array.IndexOf(privateCodes, parts[n - 4])];
				int best;
				board[parts[n - 2]] = board.TryGetValue(parts[n - 2], out best) ? Math.Max(best, number) : number;
				answer = "OK";
			} else if (n > 3 && parts[n - 2] == "pipe" && publicCodes.Contains(parts[n - 3]) && int.TryParse(parts[n - 1], out number)) {
				Dictionary<string, int> board = boards[Array.IndexOf(publicCodes, parts[n - 3])];
				// Each line is only name|score here, while the real dreamlo pipe format also gives
				// seconds, text, date and index fields.
				answer = string.Concat(board.OrderByDescending(entry => entry.Value).Take(number).Select(entry => entry.Key + "|" + entry.Value + "\n"));
			}
		}
		context.Response.StatusCode = answer == null ? 404 : 200;
		byte[] body = Encoding.UTF8.GetBytes(answer ?? "Not found");
		context.Response.OutputStream.Write(body, 0, body.Length);
		context.Response.Close();
	}
}
