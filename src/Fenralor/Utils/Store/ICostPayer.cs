/*
 * Tries to pay a cost, returning a yield instruction to wait on and reporting the transaction
 * result.
 */
using System;
using UnityEngine;

namespace Fenralor.Utils.Store
{
    public interface ICostPayer<T> where T : ICost
    {
        YieldInstruction AttemptPayCost(T cost, Action<TransactionResult> callback);
    }
}
