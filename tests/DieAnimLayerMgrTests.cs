/*
 * Checks that die-animation layer indexes run from 1 to 8 and then wrap back to 1.
 */
using Xunit;

public class DieAnimLayerMgrTests : TestWorld {
	[Fact]
	public void LayersCycleFromOneToEight () {
		int[] layers = new int[9];
		for (int i = 0; i < 9; i++)
			layers [i] = DieAnimLayerMgr.Instance.NextLayerIndex ();
		Assert.Equal (new[] { 1, 2, 3, 4, 5, 6, 7, 8, 1 }, layers);
	}
}
