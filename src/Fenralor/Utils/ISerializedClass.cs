/*
 * Pairs a data type with a string identifier.
 */
using System;

namespace Fenralor.Utils
{
    public interface ISerializedClass
    {
        Type DataType { get; }
        string Identifier { get; }
    }

}
