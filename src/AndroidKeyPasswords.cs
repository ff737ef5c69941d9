/*
 * Holds two password strings as a ScriptableObject asset edited in the Unity inspector.
 */
using UnityEngine;

public class AndroidKeyPasswords : ScriptableObject
{
	public string KeyAliasPass;
    public string KeystorePass;
}
