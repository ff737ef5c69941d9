using UnityEngine;
using UnityEngine.EventSystems;

namespace Fenralor.Utils.Services
{
	/// <summary>
	/// Keeps the input modules of the event system, which it creates (kept across scene loads)
	/// when the scene has none.
	/// </summary>
	public class UnityEventSystemService : IService
	{
		private EventSystem eventSystem;

		private EventSystem EventSystem
		{
			get
			{
				if (!eventSystem)
				{
					eventSystem = EventSystem.current;
				}
				if (!eventSystem)
				{
					GameObject host = new GameObject("EventSystem");
					Object.DontDestroyOnLoad(host);
					eventSystem = host.AddComponent<EventSystem>();
				}
				return eventSystem;
			}
		}

		public T GetInputModule<T>() where T : BaseInputModule
		{
			return EventSystem.GetComponent<T>();
		}

		public void RequireInputModule<T>() where T : BaseInputModule
		{
			if (GetInputModule<T>() == null)
			{
				EventSystem.gameObject.AddComponent<T>();
			}
		}

		public void RemoveInputModule<T>() where T : BaseInputModule
		{
			T module = GetInputModule<T>();
			if (module != null)
			{
				Object.Destroy(module);
			}
		}
	}
}
