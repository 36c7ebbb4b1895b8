using System;

namespace GraphLibrary
{
	/// <summary>
	/// Names the method that repeats a property change on a peer's copy of the shape, and the
	/// value to pass to it.
	/// </summary>
	public class OnShapePropChangeEventArgs : EventArgs
	{
		public string RemoteSetMethod;
		public object PValue;
	}

	public delegate void OnShapePropChangeEventHandler(object sender, OnShapePropChangeEventArgs e);
}
