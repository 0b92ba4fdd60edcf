/// <summary>
/// A fragment id is its hero's or weapon's base id * 10 + which part it is.
/// </summary>
public static class FragmentUtils {
	public static int GetFragmentBaseID (int fragmentId) {
		return fragmentId / 10;
	}

	public static int GetWhichFragment (int fragmentId) {
		return fragmentId % 10;
	}
}
