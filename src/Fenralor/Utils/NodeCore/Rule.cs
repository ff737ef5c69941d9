using System;

namespace Fenralor.Utils.NodeCore
{
    /// <summary>
    /// A condition on a link: the link is taken once all of its rules are Valid. Like actions, the
    /// stored rule is a template and each activation of the link's source state runs a fresh copy.
    /// </summary>
    [Serializable]
    public abstract class Rule
    {
        public abstract bool Valid { get; }

        public virtual string DisplayName
        {
            get { return GetType().Name; }
        }

        public virtual void OnActivate()
        {
        }

        public virtual void OnDeactivate()
        {
        }

        internal Rule CreateRuntimeCopy()
        {
            return (Rule) MemberwiseClone();
        }
    }
}
