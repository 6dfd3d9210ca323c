using System;

public class timer
{
	/// <summary>Milliseconds since the Unix epoch.</summary>
	public static ulong now()
	{
		return (ulong)DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}
