// Stand-in for the Unity engine: Behaviour, a component that can be enabled and disabled (OnEnable/OnDisable on change).
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;
		internal bool enableCalled;   // OnEnable ran and OnDisable has not yet

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (value)
					Host.Wake(gameObject);
				else
					Host.Disable(this);
			}
		}
	}
}
