/*
 * Dialog mode identifiers with explicit values: web view 0, fast app switch 1.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE             = 0,
		FAST_APP_SWITCH_SHARE_DIALOG    = 1
	}
}
