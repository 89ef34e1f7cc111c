namespace Melvito.Controls
{
	/// <summary>
	/// An enumeration specifying the available IconShape representations
	/// </summary>
	public enum IconShapes
	{
		/// <summary>
		/// The member order fixes the underlying integer values, so reordering changes any stored
		/// or serialized values.
		/// </summary>
		Close,
		Restore,
		Maximize,
		Up,
		Down,
		Left,
		Right,
		DownAll,
		UpAll,
		FastForward,
		FastRewind
	}
}
