// Stand-in for the game's time server (the URL DailyController asks for the current date): a tiny
// HTTP server on 127.0.0.1 that answers every GET, origin-form ("GET /path") or proxy-form
// ("GET http://host/path"), with the server time in UTC+3 as "yyyy-MM-dd HH:mm:ss".
// Point the game's fixed URL at it with HTTP_PROXY=http://127.0.0.1:PORT.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

/// <summary>
/// The time server. Start(port) listens at once and answers on a background task until Stop.
/// </summary>
public class TimeServer : IDisposable
{
	private readonly TcpListener listener;
	private readonly Func<DateTime> clock;
	private readonly CancellationTokenSource stopping = new CancellationTokenSource();
	private readonly Task acceptLoop;

	/// The port it listens on (the one chosen by the system when Start was given 0).
	public int Port { get; private set; }

	private TimeServer(int port, Func<DateTime> clock)
	{
		this.clock = clock ?? (() => DateTime.UtcNow.AddHours(3));
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		acceptLoop = Task.Run(AcceptLoop);
	}

	/// <summary>
	/// Listens on 127.0.0.1:port (0 picks a free port). clock gives the time to answer with;
	/// without it, the current UTC time plus 3 hours.
	/// </summary>
	public static TimeServer Start(int port, Func<DateTime> clock = null)
	{
		return new TimeServer(port, clock);
	}

	/// The body the server answers with right now.
	public string CurrentTimeText()
	{
		return clock().ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
	}

	public void Stop()
	{
		if (stopping.IsCancellationRequested)
		{
			return;
		}
		stopping.Cancel();
		listener.Stop();
		try
		{
			acceptLoop.Wait(2000);
		}
		catch (AggregateException)
		{
		}
	}

	public void Dispose()
	{
		Stop();
	}

	private async Task AcceptLoop()
	{
		while (!stopping.IsCancellationRequested)
		{
			TcpClient client;
			try
			{
				client = await listener.AcceptTcpClientAsync(stopping.Token);
			}
			catch (Exception)
			{
				// Stopped (or the socket failed): the loop ends.
				return;
			}
			_ = Task.Run(() => Serve(client));
		}
	}

	private async Task Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				await ReadHead(stream);
				// Origin-form and proxy-form targets get the same answer.
				byte[] response = Answer("200 OK", CurrentTimeText());
				await stream.WriteAsync(response, 0, response.Length);
				await stream.FlushAsync();
			}
			catch (IOException)
			{
				// The client went away.
			}
			catch (SocketException)
			{
			}
		}
	}

	/// Reads up to the blank line that ends the request head (or until the client closes).
	private async Task ReadHead(NetworkStream stream)
	{
		StringBuilder head = new StringBuilder();
		byte[] buffer = new byte[1024];
		while (true)
		{
			int read = await stream.ReadAsync(buffer, 0, buffer.Length);
			if (read == 0)
			{
				return;
			}
			head.Append(Encoding.ASCII.GetString(buffer, 0, read));
			string text = head.ToString();
			if (text.Contains("\r\n\r\n") || text.Contains("\n\n"))
			{
				return;
			}
		}
	}

	private static byte[] Answer(string status, string body)
	{
		byte[] bodyBytes = Encoding.UTF8.GetBytes(body);
		string headText = "HTTP/1.1 " + status + "\r\n" +
			"Content-Type: text/plain; charset=utf-8\r\n" +
			"Content-Length: " + bodyBytes.Length + "\r\n" +
			"Connection: close\r\n\r\n";
		byte[] headBytes = Encoding.ASCII.GetBytes(headText);
		byte[] all = new byte[headBytes.Length + bodyBytes.Length];
		Buffer.BlockCopy(headBytes, 0, all, 0, headBytes.Length);
		Buffer.BlockCopy(bodyBytes, 0, all, headBytes.Length, bodyBytes.Length);
		return all;
	}
}
