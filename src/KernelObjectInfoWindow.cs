namespace PritaTra
{
	/// <summary>
	/// Shows the device's "kobj-info" reply for one kernel object.
	/// </summary>
	public class KernelObjectInfoWindow : ObjectInfoWindow
	{
		public KernelObjectInfoWindow(string id) : base("kobj-info " + id, "Kernel Object: " + id)
		{
		}
	}
}
