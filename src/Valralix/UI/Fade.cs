/*
 * Fade direction: None, In or Out; None is 0, the default value.
 */
namespace Valralix.UI
{
	public enum Fade
	{
		None,
		In,
		Out
	}
}
