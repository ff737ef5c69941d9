/*
 * An enumerable, disposable set of entities that raises an event as each entity is added or
 * removed.
 */
using System;
using System.Collections.Generic;

namespace Fenralor.Utils.Entities
{
    public interface IEntityFilter : IEnumerable<IEntity>, IDisposable
    {
        event Action<IEntity> OnEntityAdded;
        event Action<IEntity> OnEntityRemoved;
    }
}
