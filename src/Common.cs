/*
 * Time helpers that work in whole seconds since the Unix epoch, in UTC.
 */
using System;
using UnityEngine;

public class Common
{
	/// <summary>
	/// Return second from 1.1.1970
	/// </summary>
	/// <returns></returns>
	public static int TimeCurrent()
	{
		var timestampStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
		int currentSeconds = (int)(DateTime.UtcNow - timestampStart).TotalSeconds;

		return currentSeconds;
	}

	/// <summary>
	/// Returns the absolute gap from now, so a t1 thirty seconds ahead or thirty seconds behind
	/// both give 30.
	/// </summary>
	public static int SecondsElapsed(int t1)
	{
		int currentSeconds = TimeCurrent();

		int diff = currentSeconds - t1;

		return Mathf.Abs(diff);
	}
}
