/*
 * Measures how long a named code section takes and logs it as a warning when it reaches
 * IgnoreCPUTime seconds. The named form keeps Stopwatches in a static dictionary keyed by name.
 * The async form hands the caller a ProfilerWatch, so samples with the same name do not collide.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;


public class OtomeProfiler
{
	private static Dictionary<string, Stopwatch> watches = new Dictionary<string, Stopwatch>();

	/// <summary>
	/// Five milliseconds; elapsed time counts in whole milliseconds, so 4 ms is not logged and 5 ms
	/// is.
	/// </summary>
	public static double IgnoreCPUTime = 0.005;
	
	public static void BeginSample(string sampleName)
	{
		// Starting a name that is already running replaces its watch.
		watches[sampleName] = Stopwatch.StartNew();
	}
	
	public static void EndSample(string sampleName)
	{
		try
		{
			double seconds = watches[sampleName].ElapsedMilliseconds * ProfilerWatch.TIME_RATE;
			if (seconds >= IgnoreCPUTime) Logger.LogWarning(string.Format("[Profiler][{0}] used {1} seconds.", sampleName, seconds));
			// Ending a name that was never started throws inside the try; the error is sent to
			// Logger.LogError.
			watches.Remove(sampleName);
		}
		catch (Exception e)
		{
			Logger.LogError(string.Format("[{0}] {1}", sampleName, e.Message));
		}
	}

	public static ProfilerWatch BeginSampleAsync(string sampleName)
	{
		return new ProfilerWatch(sampleName);
	}

	public static void EndSample(ProfilerWatch watch)
	{
		// The watch is not stopped or stored, so it can be read again later.
		if (watch.ElapsedSeconds >= IgnoreCPUTime) Logger.LogWarning(string.Format("[ProfilerAsync][{0}] used {1} seconds.", watch.SampleName, watch.ElapsedSeconds));
	}
}

public class ProfilerWatch
{
	/// <summary>
	/// Converts milliseconds to seconds.
	/// </summary>
	public const double TIME_RATE = 0.001;

	private Stopwatch watch;
	private string sampleName;

	public ProfilerWatch(string sampleName)
	{
		this.sampleName = sampleName;
		watch = Stopwatch.StartNew();
	}

	public string SampleName{ 
		get{ 
			return sampleName; 
		} 
	}

	public double ElapsedSeconds {
		get {
			return watch.ElapsedMilliseconds * TIME_RATE;
		}
	}
}
