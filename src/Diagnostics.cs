namespace Sage.Diagnostics
{
	using System.Diagnostics;

	public enum MessageType
	{
		Error = EventLogEntryType.Error
	}

	public static class EventLogger
	{
		/// <summary>
		/// Writes the message to the event log under the source, as an entry of the given type.
		/// </summary>
		public static void WriteMessage( string source, string message, MessageType type )
		{
			EventLog.WriteEntry( source, message, (EventLogEntryType)type );
		}
	}
}
