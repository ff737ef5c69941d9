/*
 * On Start, loads each type name picked from the IService dropdown and requests it from the global
 * service locator, in list order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fenralor.Utils.Services;


namespace Fenralor.Utils.Flow {
public class PreloadServices : MonoBehaviour{
    [SerializeField]
    [TypeDropdown(typeof(IService))]
    private List<String> preloadServices;

    void Start(){
        for (int i = 0; i < preloadServices.Count; i++)
        {
            GlobalServiceLocator.Instance.Get(preloadServices[i].LoadType());
        }
    }
}
}
