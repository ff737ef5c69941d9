/*
 * Looks up popup state machines by identifier and theme in a configuration list and pushes them
 * onto the top layer of the scene's FlowLayerStack. Each pushed layer's close callback is kept in
 * a dictionary keyed by its activator. When that activator reports its own deactivation, not a
 * child's, the handler unsubscribes, removes the entry and invokes the callback. The constructor
 * requires an active FlowLayerStack and throws on any entry without a layer.
 */
namespace Fenralor.Utils.Flow {
using System;
using System.Collections.Generic;
using Fenralor.Utils.NodeRuntime;
using Fenralor.Utils.Services;
using Fenralor.Utils.NodeCore;
using UnityEngine;

/// <summary>
/// Use this class to push or present state machines as layers.
///
/// Before you use it must be configured by loading a IPopupConfiguration instance
/// </summary>
public class PopupService: IService {
	IPopupConfiguration[] configurations;
	FlowLayerStack flowLayerStack;

	public PopupService(IPopupConfiguration[] configurations) {
		this.configurations = configurations;
		flowLayerStack = GameObject.FindObjectOfType<FlowLayerStack>();
		if(flowLayerStack == null) {
			throw new NullReferenceException("Could not find an active FlowLayerStack. Please make sure this app uses one in the hierarchy or refactor this class to retrieve it in a more proper way.");
		}
		foreach(var entry in configurations){
			if(entry.FlowLayer == null) {
				throw new NullReferenceException("Entry with identifiers "+entry.Identifiers.AllToString()+" has a null layer configured.");
			}
		}
	}

	public bool HasDialog(string popupType, string popupTheme = PopupThemes.ANY) {
		foreach(var entry in configurations){
			if(Array.IndexOf(entry.Identifiers, popupType)>=0) {
				// A theme matches if either side is ANY or both are equal; for example, a request
				// for DEFAULT matches an entry themed ANY.
				if(popupTheme == PopupThemes.ANY || entry.ThemeID == PopupThemes.ANY || entry.ThemeID == popupTheme) {
					return true;
				}
			}
		}
		return false;
	}
	public ILayerActivator ShowDialog(string popupType, Action<ILayerActivator> closeCallback = null, string popupTheme = PopupThemes.ANY, bool usePrivateCommunicationChannel = true) {
		if(closeCallback == null) {
			closeCallback = (a)=>{};
		}
		foreach(var entry in configurations){
			// Entries with a conflicting theme are skipped, and the first remaining entry that
			// lists popupType wins, so configuration order decides between duplicates.
			if(entry.ThemeID != PopupThemes.ANY && popupTheme != PopupThemes.ANY && entry.ThemeID != popupTheme) {
				continue;
			}
			string[] identifiers = entry.Identifiers;
			foreach(var id in identifiers){
				if(id == popupType){
					return ShowDialog(entry.FlowLayer, closeCallback, usePrivateCommunicationChannel);
				}
			}
		}
		Logger.LogError("[System]", this, "No popup layer configured for popup type: "+popupType+" with theme "+popupTheme, null);
		// When nothing matches, the callback still runs, with null, so callers waiting for a close
		// get a call.
		closeCallback(null);
		return null;
	}

	public ILayerActivator ShowDialog(StateMachineData popupLayer, Action<ILayerActivator> closeCallback = null, bool usePrivateCommunicationChannel = true) {
		ILayerActivator layerActivator = flowLayerStack.Activator.TopLayer.PushStateMachine(popupLayer, usePrivateCommunicationChannel);
		// Dictionary.Add throws if the same activator is already registered.
		callbacks.Add(layerActivator, closeCallback);
		layerActivator.OnLayerDeactivated += OnLayerDeactivatedEvent;
		return layerActivator;
	}

	Dictionary<ILayerActivator, Action<ILayerActivator>> callbacks = new Dictionary<ILayerActivator, Action<ILayerActivator>>();
	void OnLayerDeactivatedEvent(ILayerActivator layerActivator, bool isChildLayer){
		if(isChildLayer) {
			return;
		}
		layerActivator.OnLayerDeactivated -= OnLayerDeactivatedEvent;
		var callback = callbacks[layerActivator];
		callbacks.Remove(layerActivator);
		if(callback != null) {
			callback(layerActivator);
		}

	}
}
}
