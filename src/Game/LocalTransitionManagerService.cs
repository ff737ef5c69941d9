/*
 * Groups transitionables by context string, giving each context its own module built on the
 * injected coroutine service. Transitionables join and leave a context through Subscribe and
 * Unsubscribe. The start methods fetch a context's intro or outro handle and attach a callback for
 * when switching is allowed. A context's module is created on first use and disposed once it
 * reports no transitions left.
 */
namespace Game
{
	using System;
	using System.Collections.Generic;
	using Fenralor.Utils;
	using Fenralor.Utils.Injection;
	using Fenralor.Utils.Services;
	using UnityEngine;

	public class LocalTransitionManagerService : IService
	{
		private ICoroutineService coroutineService;

		/// <summary>
		/// One module per context; entries are created lazily by GetOrCreateTransitionModule.
		/// </summary>
		private Dictionary<string, TransitionableModule<IManagedTransitionable>> transitionModules = 
			new Dictionary<string, TransitionableModule<IManagedTransitionable>>();


		public LocalTransitionManagerService(ICoroutineService coroutineService)
		{
			this.coroutineService = coroutineService;
		}
		
		public void Subscribe(string context, LocalAnimatorTransitionable transition)
		{
			TransitionableModule<IManagedTransitionable> module = GetOrCreateTransitionModule(context);
			module.Inject(transition);
		}
		
		public void Unsubscribe(string context, LocalAnimatorTransitionable transition)
		{
			TransitionableModule<IManagedTransitionable> module = GetOrCreateTransitionModule(context);
			module.Remove(transition);

			// When the module reports no transitions left it is disposed and its key removed; an
			// Unsubscribe for an unknown context creates a module above and then checks it the
			// same way.
			if (GetOrCreateTransitionModule(context).TransitionsCount == 0)
			{
				RemoveTransitionModule(context);
			}
		}
		
		/// <summary>
		/// Starting on a context with no subscribers creates an empty module and takes its intro
		/// handle.
		/// </summary>
		public void StartIntroAnimations(string context, Action completedCallback)
		{
			TransitionableModule<IManagedTransitionable> module = GetOrCreateTransitionModule(context);
			ITransitionHandle handle = module.GetIntroRoutine();
			handle.OnAllowedToSwitch += completedCallback;
		}
		
		public void StartOutroAnimations(string context, Action completedCallback)
		{
			TransitionableModule<IManagedTransitionable> module = GetOrCreateTransitionModule(context);
			ITransitionHandle handle = module.GetOutroRoutine();
			handle.OnAllowedToSwitch += completedCallback;
		}
		
		private TransitionableModule<IManagedTransitionable> GetOrCreateTransitionModule(string context)
		{
			if (!transitionModules.ContainsKey(context))
			{
				transitionModules.Add(context, new TransitionableModule<IManagedTransitionable>(coroutineService));
			}
			return transitionModules[context];
		}
		
		private void RemoveTransitionModule(string context)
		{
			if (transitionModules.ContainsKey(context))
			{
				transitionModules[context].Dispose();
				transitionModules.Remove(context);
			}
		}
	}
}
