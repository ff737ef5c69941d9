/*
 * Does its work inside InjectDependencies: it asks the rate-app service for a rating and
 * dispatches NextEvent in the callback, ignoring whether a review happened.
 */
using System;
using Fenralor.Utils;
using Fenralor.Utils.Events;
using Fenralor.Utils.NodeCore;
using UnityEngine;

namespace Game
{
	public class RequestReviewAction: Fenralor.Utils.NodeCore.Action
	{
		public void InjectDependencies(RateAppService rateAppService, IEventDispatcher dispatcher)
		{
			rateAppService.RateApp((bool didReview) =>
			{
				dispatcher.Invoke<NextEvent>(new NextEvent());
			});
		}
	}
}
