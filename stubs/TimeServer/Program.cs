// Stand-in for the game's time server: the console start of TimeServer.
// Usage: dotnet run --project stubs/TimeServer -- PORT
using System;
using System.Threading;

internal static class TimeServerProgram
{
	private static int Main(string[] args)
	{
		int port = args.Length > 0 ? int.Parse(args[0]) : 8700;
		ManualResetEventSlim stop = new ManualResetEventSlim(false);
		using (TimeServer server = TimeServer.Start(port))
		{
			Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
			AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
			Console.WriteLine("Time server listening on http://127.0.0.1:" + server.Port + "/ (UTC+3 time)");
			stop.Wait();
		}
		return 0;
	}
}
