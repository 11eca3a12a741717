/*
 * Wraps the exports of a native library behind one shared controller, created on first use of
 * Instance. Start and Shutdown call the library's startup and shutdown entries at most once per
 * state change, tracked in a static flag under a lock on the instance. DeviceExecuteCommand passes
 * command text to the library only while that flag is set. The Set methods register managed
 * callbacks that the library later calls for state changes and for output text.
 */
using System.Runtime.InteropServices;

namespace PritaTra
{
	public class DeviceController
	{
		#region CONSTANTS

		/// <summary>
		/// Resolved by the platform's library loader when the first imported function is called.
		/// </summary>
		private const string kDllPath = @"edll.dll";
		public const int kD2_Protocol = 100;
		public const int kF_Protocol = 200;

		#endregion

		#region STATIC MEMBER VARIABLES

		private static DeviceController sControllerInstance = null;
		/// <summary>
		/// Static, so the state is shared by every instance, while the locks below are taken on the
		/// instance.
		/// </summary>
		private static bool sStarted = false;

		#endregion

		#region DLL SIGNATURES

		[DllImport(kDllPath)]
		public static extern void e_register_ui_online_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_offline_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_init_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_run_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_shutdown_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_clear_screen_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_readerthread_exited_callback(UIDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_register_ui_chatter_callback(ChatterDelegate callback);

		[DllImport(kDllPath)]
		public static extern void e_execute_command(string command);

		[DllImport(kDllPath)]
		public static extern void e_startup();

		[DllImport(kDllPath)]
		public static extern void e_shutdown();

		#endregion // DLL SIGNATURES

		#region STATIC PROPERTIES

		public static DeviceController Instance
		{
			get
			{
				// Created without a lock.
				if (sControllerInstance == null) {
					sControllerInstance = new DeviceController();
				}
				
				return sControllerInstance;
			}
		}

		#endregion // STATIC PROPERTIES
		
		public DeviceController()
		{
		}

		public void Start()
		{
			lock (this) {
				// A second Start while started does not call e_startup again.
				if (sStarted == false) {
					e_startup();
					sStarted = true;
				}
			}
		}

		public void Shutdown()
		{
			lock (this) {
				if (sStarted == true) {
					e_shutdown();
					sStarted = false;
				}
			}
		}
		
		public void DeviceExecuteCommand(string command)
		{
			lock (this) {
				// Commands sent before Start or after Shutdown are dropped without notice.
				if (sStarted == true) {
					e_execute_command(command);
				}
			}
		}

		/// <summary>
		/// The caller must keep the delegate referenced, because the native side holds only a
		/// pointer to it; DeviceManager does this by storing each delegate in a field.
		/// </summary>
		public void SetUIOnlineDelegate(UIDelegate callback)
		{
			e_register_ui_online_callback(callback);
		}

		public void SetUIOfflineDelegate(UIDelegate callback)
		{
			e_register_ui_offline_callback(callback);
		}

		public void SetUIInitDelegate(UIDelegate callback)
		{
			e_register_ui_init_callback(callback);
		}

		public void SetUIRunDelegate(UIDelegate callback)
		{
			e_register_ui_run_callback(callback);
		}

		public void SetUIShutdownDelegate(UIDelegate callback)
		{
			e_register_ui_shutdown_callback(callback);
		}

		public void SetUIClearScreenDelegate(UIDelegate callback)
		{
			e_register_ui_clear_screen_callback(callback);
		}

		public void SetUIReaderThreadExitedDelegate(UIDelegate callback)
		{
			e_register_ui_readerthread_exited_callback(callback);
		}

		public void SetUIChatterDelegate(ChatterDelegate callback)
		{
			e_register_ui_chatter_callback(callback);
		}
	}
}
