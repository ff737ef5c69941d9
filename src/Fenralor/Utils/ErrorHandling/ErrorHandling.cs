/*
 * Groups the error-handling contracts: an object that raises error events carrying a transaction
 * result, an error object with a full and a brief message, and a service that opens error popups
 * as layers. Both popup calls take an optional close callback and a theme. The error-dialog
 * callback also reports whether the error was resolved.
 */
using System;

using UnityEngine;

using Fenralor.Utils.NodeCore;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using Fenralor.Utils.Score;
using Fenralor.Utils.Store;

namespace Fenralor.Utils.ErrorHandling
{
    public interface IErrorThrower
    {
        event ErrorHandler ErrorEvent;
    }

    public interface ErrorObject
    {
        string ErrorMessage { get; }
        string BriefMessage { get; }
    }

    public interface IErrorPopupService : IService
    {
        ILayerActivator ShowDialog(string errorPopupType, Action<ILayerActivator> popupClosedCallback = null, string popupTheme = "");
        ILayerActivator ShowErrorDialog(string requestError, ErrorPopupClosedHandler popupClosedCallback = null, string popupTheme = "");
    }

    public delegate void ErrorHandler(TransactionResult errorData);

    public delegate void ErrorPopupClosedHandler(bool errorResolved, ILayerActivator layer);
}
