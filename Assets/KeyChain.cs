/*
 * Static string key-value calls; every method has an empty body except GetString.
 */
using UnityEngine;

public class KeyChain {

	public static void Initialize() {

	}

	public static string GetString(string key, string defaultValue = "") {
		// Every key yields an empty string; defaultValue is not returned.
		return "";
	}

	public static void SetString(string key, string value) {
		
	}

	public static void DeleteKey(string key) {
		
	}

	public static void PrintOutAllKeys() {
	}

}
