/*
 * Asset holding flags for custom level properties and quick testing.
 */
using UnityEngine;

public class MarcusLevelCustomProperties: ScriptableObject {
	public bool customPropertiesEnabled = false;
	public bool quickTesting = false;

}
