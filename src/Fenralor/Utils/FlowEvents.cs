/*
 * Empty marker event types for common flow outcomes; FlowEventRule can select any of them as the
 * event that makes it valid.
 */
namespace Fenralor.Utils {

using Fenralor.Utils.Flow;

	public class BackEvent : FlowEvent { }
	public class LoseEvent : FlowEvent { }
	public class NextEvent : FlowEvent { }
	public class NoEvent : FlowEvent { }
	public class QuitEvent : FlowEvent { }
	public class RetryEvent : FlowEvent { }
	public class SkipEvent : FlowEvent { }
	public class StartGameEvent : FlowEvent { }
	public class WinEvent : FlowEvent { }
	public class YesEvent : FlowEvent { }
}
