// Stand-in for the outside pen-input OCR control (namespace OCRControl), which no package registry
// serves. Only the type is used (a field of Note).
namespace OCRControl
{
	public class OCR
	{
	}
}
