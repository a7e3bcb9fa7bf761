using System;

/// <summary>
/// How much the device can draw, judged from its processor count: zombie meshes, levels of detail
/// and skill effects are cut down on weaker devices.
/// </summary>
public class DevicePerformance
{
	public static DevicePerformance instance = new DevicePerformance();

	public PerformanceLevel performanceLevel = Environment.ProcessorCount >= 4 ? PerformanceLevel.High
		: Environment.ProcessorCount >= 2 ? PerformanceLevel.Medium : PerformanceLevel.Low;

	public enum PerformanceLevel
	{
		Low,
		Medium,
		High
	}
}
