// Stand-in for the Unity engine: inspector and editor attributes (no effect outside the editor)
using System;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Event)]
	public sealed class HideInInspector : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}

namespace UnityEngine.UI
{
	/// <summary>Only so that the namespace exists for `using UnityEngine.UI` (no type of it is used).</summary>
	internal static class Placeholder { }
}
