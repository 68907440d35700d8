// Stand-in for the messaging host, the server that add-ins and connectors talk to. It serves
// nothing: it stays up until its standard input, held by the desktop that started it, closes.
namespace Sage.Messaging
{
	using System;

	static class Program
	{
		static void Main()
		{
			Console.In.ReadToEnd();
		}
	}
}
