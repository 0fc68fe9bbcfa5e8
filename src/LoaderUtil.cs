/*
 * Saves the requested scene name under "scene", then loads the "Loader" scene.
 */
using UnityEngine;
using System;

[Serializable]
public class LoaderUtil : System.Object {
	public static void loadScene(string name) { 
		SharedPreferences.setProperty("scene", name);
		Application.LoadLevel("Loader");
	}
}
