/*
 * A service that exposes the Unity Camera in use.
 */
using UnityEngine;
using Fenralor.Utils.Services;

namespace Game
{
    public interface ICameraService : IService
    {
        Camera Camera { get; }
    }
}
