using System;

namespace Fenralor.Utils.Services
{
    /// <summary>
    /// Used for cyclic dependency exceptions when instantiating services.
    /// </summary>
    public class CyclicDependencyException : Exception
    {
        /// <summary>
        /// Raised with a message describing the cycle found while building services.
        /// </summary>
        public CyclicDependencyException
            (string message) : base(message)
        {
            
        }
    }
}
