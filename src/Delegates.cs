namespace PritaTra
{
	// Callbacks handed to the native library (DeviceController).
	public delegate void UIDelegate();
	public delegate void ChatterDelegate(int channel, string chatter);

	// DeviceManager events.
	public delegate void HandleUIHandler();
	public delegate void BufferLineReadyHandler(BufferLineContainer container);

	// Raised by CommandContainer once the device has answered.
	public delegate void CommandCompletedHandler(CommandContainer container);

	// Raised by ObjectDataGrid for a double-clicked cell.
	public delegate void CellDoubleClickedHandler(string text, System.Windows.Forms.DataGridColumnStyle columnStyle);

	// Raised by FilterEditWindow with a new filter.
	public delegate void FilterSavedHandler(FilterContainer container);
}
