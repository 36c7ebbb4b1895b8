// Stand-in for the outside colour picker control's event arguments (namespace ColorPicker), which
// no package registry serves. Only the type is used (Form1.OnColorChanged).
using System;

namespace ColorPicker
{
	public class ColorChangedEventArgs : EventArgs
	{
	}
}
