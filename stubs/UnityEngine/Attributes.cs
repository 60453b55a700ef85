// Stand-in for the Unity engine's script attributes. SerializeField, RequireComponent and
// DefaultExecutionOrder are honoured (by Instantiate's copy, by AddComponent, by the player loop);
// the rest only mark the scripts.
namespace UnityEngine
{
	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class SerializeField : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class HideInInspector : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Field)]
	public sealed class RangeAttribute : System.Attribute
	{
		public readonly float min;
		public readonly float max;

		public RangeAttribute(float min, float max)
		{
			this.min = min;
			this.max = max;
		}
	}

	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : System.Attribute
	{
	}

	[System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : System.Attribute
	{
		public System.Type m_Type0;
		public System.Type m_Type1;
		public System.Type m_Type2;

		public RequireComponent(System.Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}

		public RequireComponent(System.Type requiredComponent, System.Type requiredComponent2)
		{
			m_Type0 = requiredComponent;
			m_Type1 = requiredComponent2;
		}
	}

	// Where a script's messages come in each frame: lower first, 0 for scripts without it (the
	// project's script execution order).
	[System.AttributeUsage(System.AttributeTargets.Class)]
	public sealed class DefaultExecutionOrder : System.Attribute
	{
		public readonly int order;

		public DefaultExecutionOrder(int order)
		{
			this.order = order;
		}
	}
}
