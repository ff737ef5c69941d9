/*
 * Hands out the names of the axes that move the UI selection; the one fixed mapping is made with
 * the service and returned on every call.
 */
using Fenralor.Utils.Services;

namespace Fenralor.Utils.InputHandling
{
	/// <summary>
	/// Names the input axes that move the UI selection.
	/// </summary>
	public class InputMappingService : IService
	{
		public class InputMapping
		{
			public InputMapping(string horizontalAxis, string verticalAxis)
			{
				HorizontalAxis = horizontalAxis;
				VerticalAxis = verticalAxis;
			}

			public string HorizontalAxis { get; private set; }
			public string VerticalAxis { get; private set; }
		}

		private readonly InputMapping defaultMapping = new InputMapping("Horizontal", "Vertical");

		public InputMapping GetCurrentMapping()
		{
			return defaultMapping;
		}
	}
}
