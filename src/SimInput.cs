using System.Collections.Generic;

/// <summary>
/// Named virtual axes that the on-screen controls set and the battle reads.
/// </summary>
public static class SimInput {
	static Dictionary<string, float> _axes = new Dictionary<string, float> ();

	public static float GetAxis (string name) {
		float value;
		return _axes.TryGetValue (name, out value) ? value : 0;
	}

	public static void SetAxis (string name, float value) {
		_axes [name] = value;
	}
}
