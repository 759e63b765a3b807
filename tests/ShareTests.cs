/*
 * These tests check that the Rate and Share buttons open the expected links, and that the list
 * extensions pick and shuffle items without losing any.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

public class ShareTests : GameTest
{
	[Fact]
	public void RateOpensTheStorePageWithTheButtonSound()
	{
		string output = Play("wait 6", "tap Rate");

		Assert.Contains("[Device] opens https://play.google.com/store/apps/details?id=com.brinonor.cuberule", output);
		Assert.Contains("[Speaker] ButtonClick", output);
	}

	[Fact]
	public void ShareSendsTheFirstBootTextThenTheScore()
	{
		Assert.Contains("is%20awesome!", Play("wait 6", "tap Share"));

		// Two cube hits and then a miss give a score of 2, which replaces the first-boot text in
		// the share body.
		Play("tap PlayNormal", "wait 2.5", "cube", "cube", "miss", "wait 3");
		Assert.Contains("[Device] opens mailto:?subject=Play%20Cube%20Rule!&body=I%20just%20got%20a%20score%20of%202", Play("tap Share"));
	}

	[Fact]
	public void ExtensionMethodsPickAndShuffleTheItems()
	{
		List<int> items = Enumerable.Range(0, 10).ToList();

		Assert.Contains(items.GetRandomItem(), items);
		Assert.Throws<ArgumentOutOfRangeException>(() => new List<int>().GetRandomItem());

		items.Shuffle();
		// Shuffle only reorders in place, so sorting gives back the same ten items.
		Assert.Equal(Enumerable.Range(0, 10), items.OrderBy(i => i));

		Assert.Equal(3, items.GetRandomItems(3).Distinct().Count());
		// Asking for more items than the list holds returns each item once.
		Assert.Equal(Enumerable.Range(0, 10), items.GetRandomItems(20).OrderBy(i => i));
	}
}
