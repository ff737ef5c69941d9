/*
 * Keeps the list of currently enabled CameraArea instances and finds the one whose player box
 * contains a given world position.
 */
using System.Collections.Generic;
using Fenralor.Utils.Services;
using UnityEngine;

namespace Game
{
    public class CameraAreaService : IService
    {
        private List<CameraArea> areas = new List<CameraArea>();

        public void RegisterCameraArea(CameraArea cameraArea)
        {
            // Registering the same area twice leaves a single entry.
            if (!areas.Contains(cameraArea))
            {
                areas.Add(cameraArea);
            }
        }

        public void UnregisterCameraArea(CameraArea cameraArea)
        {
            areas.Remove(cameraArea);
        }

        public CameraArea GetAreaForPosition(Vector3 position)
        {
            // Areas are checked in registration order, so where player boxes overlap the earliest
            // registered match wins.
            foreach (var area in areas)
            {
                if (area.PlayerBounds.Contains(position))
                {
                    return area;
                }
            }

            // Positions outside every player box yield null.
            return null;
        }
    }
}
