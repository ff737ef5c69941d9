/*
 * Surface with an identifier, a normal and a walkable flag.
 */
using UnityEngine;

namespace Game
{
    public interface ISurface : IPuzzleObjectProperty, ISurfaceIdentifiable
    {
        bool IsWalkable { get;  }
        Vector3 Normal { get;  }
    }
}
