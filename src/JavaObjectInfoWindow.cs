namespace PritaTra
{
	/// <summary>
	/// Shows the device's "obj-info" reply for one Java object.
	/// </summary>
	public class JavaObjectInfoWindow : ObjectInfoWindow
	{
		public JavaObjectInfoWindow(string address) : base("obj-info " + address, "Java Object: " + address)
		{
		}
	}
}
