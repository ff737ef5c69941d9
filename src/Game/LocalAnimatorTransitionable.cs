/*
 * Registers an animator transition with the shared local transition service under a context
 * string, so the service can run intro and outro animations for everything in that context. The
 * service must already be in the global locator when Awake runs.
 */
namespace Game
{
	using Fenralor.Utils;
	using Fenralor.Utils.Flow;
	using Fenralor.Utils.Services;
	using UnityEngine;

	public class LocalAnimatorTransitionable : AnimatorTransitionable
	{
		[SerializeField]
		[ConstantTag(typeof(string), typeof(LocalTransitionContext))]
		private string context;

		[SerializeField]
		private bool forceIntro = true;


		private LocalTransitionManagerService localTransitionManager;

		protected override void Awake()
		{
			base.Awake();

			localTransitionManager = GlobalServiceLocator.Instance.Get<LocalTransitionManagerService>();
			localTransitionManager.Subscribe(context, this);

			if (forceIntro)
			{
				// Skips the intro animation by setting the animator bool directly and marking the
				// transition as already in.
				animatorComponent.SetBool(parameterHash, true);
				isCurrentlyAnimatedIn = true;
			}
		}

		protected override void OnDestroy()
		{
			// Leaves the context before base cleanup, which can let the service dispose the
			// context's module.
			localTransitionManager.Unsubscribe(context, this);

			base.OnDestroy();
		}
	}
}
