// Stand-in for the Google Play Games cloud save: slots kept in memory; each call answers at once.
using System;
using System.Collections.Generic;

public static class CloudSave
{
	static readonly Dictionary<int, byte[]> slots = new Dictionary<int, byte[]>();

	public static void Save(int slot, byte[] data, Action<bool, int> onSaved)
	{
		slots[slot] = data;
		onSaved(true, slot);
	}

	/// <summary>An empty slot answers failure with null data.</summary>
	public static void Load(int slot, Action<bool, int, byte[]> onLoaded)
	{
		byte[] data;
		bool found = slots.TryGetValue(slot, out data);
		onLoaded(found, slot, data);
	}
}
