/*
 * Reads the set of language files and the set of keys from the public static fields of LocKeys,
 * then parses each file from the assets folder beside the test binaries with JsonUtility and
 * checks that no key repeats, no key is missing, no value is blank, and that the share text and
 * the gems-to-gold title both keep a {0} placeholder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The game's data files: every key the scripts look up is in each of the nine languages.
/// </summary>
public class DataTests
{
	[Fact]
	public void EveryLocalizationFileHoldsEveryKeyOnce()
	{
		string[] files = typeof(LocKeys).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.Name.StartsWith("SC_LOC_")).Select(f => (string)f.GetValue(null)).ToArray();
		string[] keys = typeof(LocKeys).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => !f.Name.StartsWith("SC_LOC_") && f.Name != "TEST" && f.Name != "SHARE_LINK")
			.Select(f => (string)f.GetValue(null)).ToArray();
		Assert.Equal(9, files.Length);

		foreach (string file in files)
		{
			LocalizationData data = JsonUtility.FromJson<LocalizationData>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "assets", file)));
			string[] found = data.items.Select(i => i.key).ToArray();
			// A key listed twice makes the distinct count smaller than the full count.
			Assert.Equal(found.Length, found.Distinct().Count());
			Assert.Empty(keys.Except(found));
			Assert.All(data.items, i => Assert.False(string.IsNullOrWhiteSpace(i.value), file + ": " + i.key));
			Assert.Contains("{0}", data.items.First(i => i.key == LocKeys.SHARE_TEXT).value);
			Assert.Contains("{0}", data.items.First(i => i.key == LocKeys.GEMS_TO_GOLD_TITLE).value);
		}
	}
}
