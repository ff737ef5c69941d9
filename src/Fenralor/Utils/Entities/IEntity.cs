/*
 * An entity described by string tags, with checks for one tag, or for all or any of a set given as
 * a list or as params, plus a disposed flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Fenralor.Utils.Entities
{
    public interface IEntity : IDisposable
    {
        IEnumerable<string> Tags { get; }
        bool HasTag(string tag);
        bool HasAll(List<string> tagset);
        bool HasAll(params string[] tagset);
        bool HasAny(List<string> tagset);
        bool HasAny(params string[] tagset);

        bool Disposed { get; }

    }

}
