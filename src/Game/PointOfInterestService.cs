/*
 * Keeps the enabled point-of-interest areas and finds the one that contains a given position.
 */
using System.Collections.Generic;
using System.Linq;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class PointOfInterestService : IService
    {

        private List<PointOfInterestArea> areas = new List<PointOfInterestArea>();

        public void RegisterCameraArea(PointOfInterestArea cameraArea)
        {
            // Registering the same area twice adds it only once.
            if(!areas.Contains(cameraArea)) areas.Add(cameraArea);
        }

        public void UnregisterCameraArea(PointOfInterestArea cameraArea)
        {
            areas.Remove(cameraArea);
        }
        
        /// <summary>
        /// Returns the first area, in registration order, with any bounds containing the position,
        /// so overlaps resolve to the earlier-registered area; returns null if none contains it.
        /// </summary>
        public PointOfInterestArea GetAreaForPosition(Vector3 position)
        {
            for (int i = 0; i < areas.Count; i++)
            {
                for (int j = 0; j < areas[i].PlayerBounds.Count; j++)
                {
                    if (areas[i].PlayerBounds[j].Contains(position))
                    {
                        return areas[i];
                    }
                }
            }
            return null;
        }
    }
}
