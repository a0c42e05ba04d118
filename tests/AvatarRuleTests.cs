/*
 * Unit tests of the avatar menu rules, run on plain objects with no scene: the checks on parsed
 * menu data, the six values kept per part, the weighted random picks and the operation counter.
 * Each case builds its data from JSON through JsonUtility and then edits fields by hand to reach
 * the branch under test. The expected numbers come from the test data itself, so changing the JSON
 * means changing the assertions with it.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class AvatarRuleTests
{
	/// <summary>
	/// With five colours, a range that fits stays as it is. A start of 3 with length 4 is cut to
	/// length 2, so it ends at the fifth colour. A start of 7 lies past the end, so it falls back
	/// to 0 and keeps length 3. A start and length of -1 widen to all five colours. The second
	/// entry has no items, so its colours and parts must be emptied.
	/// </summary>
	[Theory]
	[InlineData(1, 2, 1, 2)]
	[InlineData(3, 4, 3, 2)]
	[InlineData(7, 3, 0, 3)]
	[InlineData(-1, -1, 0, 5)]
	public void MenuDataCheckData_ClampsColourRangesAndEmptiesBareItems(int from, int length, int expectedFrom, int expectedLength)
	{
		MenuData data = JsonUtility.FromJson<MenuData>("{\"items\":[{\"items\":[{\"colorfrom\":" + from + ",\"colorlength\":" + length + "}],\"colors\":[{},{},{},{},{}]},{\"colors\":[{}],\"parts\":[{}]}]}");
		// A change whose values are null must come back as an empty array, not stay null.
		data.items[0].items[0].changes = new[] { new AvatarDataPart(0) { values = null } };
		data.CheckData();
		Assert.Equal(expectedFrom, data.items[0].items[0].colorfrom);
		Assert.Equal(expectedLength, data.items[0].items[0].colorlength);
		Assert.Empty(data.items[0].items[0].changes[0].values);
		Assert.Empty(data.items[1].colors);
		Assert.Empty(data.items[1].parts);
	}

	[Fact]
	public void SaveData_ZeroesWrongPartLengthsAndFlagsChanges()
	{
		AvatarDataItem item = new AvatarDataItem(2);
		item.parts[0].values[5] = -0.2f;
		// A part of four values has the wrong length, so checkPart must replace it with six zeros
		// and drop the 1. The part of the right length keeps its -0.2.
		item.parts[1] = new AvatarDataPart(4);
		item.parts[1].values[0] = 1f;
		item.checkPart();
		Assert.Equal(-0.2f, item.parts[0].values[5]);
		Assert.Equal(new float[6], item.parts[1].values);
		Assert.True(item.parts[0].isPartChange());
		Assert.False(item.parts[1].isPartChange());
		Assert.False(new AvatarDataPart(0).isPartChange());
		item.parts[0].clear();
		Assert.False(item.parts[0].isPartChange());
	}

	[Fact]
	public void RandomPicks_FollowRareWeightsWithinTheEntrysColours()
	{
		MenuDataItem1 item = JsonUtility.FromJson<MenuDataItem1>("{\"items\":[{\"rare\":0},{\"rare\":2,\"colorfrom\":1,\"colorlength\":2},{\"rare\":0}],\"colors\":[{\"rare\":5},{\"rare\":0},{\"rare\":1},{\"rare\":9}]}");
		// Only item 1 has a nonzero weight. Entry 1's colours are 1 and 2, and only colour 2
		// weighs anything, so all 50 draws must give the same answers.
		for (int i = 0; i < 50; i++)
		{
			Assert.Equal(1, item.randomItem());
			Assert.Equal(2, item.randomColor(1));
		}
		// With every weight at zero, each pick falls to the first candidate: item 0, and colour 1,
		// which is where entry 1's range starts.
		item.items[1].rare = 0;
		item.colors[2].rare = 0;
		Assert.Equal(0, item.randomItem());
		Assert.Equal(1, item.randomColor(1));
	}

	[Fact]
	public void OperationCount_ChangeFlagsColourFlagsPercentAndLoads()
	{
		// The percent text depends on the culture's decimal sign, so the culture is pinned to
		// invariant and restored in finally, even when an assertion throws.
		CultureInfo culture = CultureInfo.CurrentCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			OperationCount count = new OperationCount("AvatarMenu", 3);
			for (int i = 0; i < 3; i++)
			{
				count.SetItem(i, 4);
			}
			Assert.False(count.GetChanges());
			count.ChangeEvent(1, 3, true);
			count.ChangeEvent(2, 2, true);
			Assert.True(count.GetChanges());
			Assert.False(count.GetColorChange(1));
			Assert.True(count.GetColorChange(2));
			// Two of the three items are flagged as changed, and 2/3 prints as 66.67 %. Clearing
			// item 2 leaves 1/3.
			Assert.Equal("66.67 %", count.GetChangePercent());
			count.ClearItemEvent(2);
			Assert.False(count.GetChange(2));
			Assert.Equal("33.33 %", count.GetChangePercent());
			// With three items, the third LoadEvent call ends the refresh, and only the second
			// call reports true.
			count.RefreshEvent(2);
			Assert.True(count.IsRefreshing());
			Assert.Equal(new[] { false, true, false }, new[] { count.LoadEvent(), count.LoadEvent(), count.LoadEvent() });
			Assert.False(count.IsRefreshing());
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}
}
