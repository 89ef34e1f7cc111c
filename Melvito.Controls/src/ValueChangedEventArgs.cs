using System;

namespace Melvito.Controls
{
	/// <summary>
	/// Represents a value changed event for delegate control
	/// </summary>
	public class ValueChangedEventArgs : EventArgs
	{
		/// <summary>
		/// The only constructor always assigns this field, so the zero initializer is never
		/// observed.
		/// </summary>
		private int _value = 0;

		/// <summary>
		/// Initializes a new instance of the ValueChangedEventArgs class.
		/// </summary>
		/// <param name="Value">The value assigned to ValueChangedEventArgs.</param>
		public ValueChangedEventArgs(int Value)
		{
			// Constructor can be used to set the value that is being passed as argument
			_value = Value;
		}

		/// <summary>
		/// Gets or sets the Value field of ValueChangedEventArgs.
		/// </summary>
		/// <value>An integer.</value>
		public int Value
		{
			get { return _value; }
			// The public setter lets any code holding these args replace the value set by the
			// constructor.
			set { _value = value; }
		}
	}
}
