/*
 * Builds the ObjectiveDescriptionTable service by loading the asset named by FILENAME from the
 * Objectives folder under Resources. It throws instead of returning null when the asset is absent.
 */
using System;
using Fenralor.Utils.Services;
using Fenralor.Utils.Services.Internal;
using UnityEngine;

namespace Game
{
	public class ObjectiveDescriptionTableFactory: IServiceFactory<ObjectiveDescriptionTable>
	{
		public const string FILENAME = "ObjectiveDescriptionTable";

		public ObjectiveDescriptionTable Construct(IServiceLocator serviceLocator)
		{
			var table = Resources.Load<ObjectiveDescriptionTable>("Objectives/" + FILENAME);

			if(table == null)
			{
				throw new Exception("Cant find '" + FILENAME + "' in a resources folder");
			}

			return table;
		}
	}
}
