/*
 * Checks Data's static formatters: comma-grouped prices, Roman numeral levels, hex colours of six
 * or eight digits, and the names of the nation and tank type codes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class DataTests {
	[Fact]
	public void PricesGroupThousandsWithCommas() {
		Assert.Equal("0", Data.priceToFormat(0));
		Assert.Equal("999", Data.priceToFormat(999));
		Assert.Equal("2,500", Data.priceToFormat(2500));
		Assert.Equal("1,234,567", Data.priceToFormat(1234567));
	}

	[Fact]
	public void LevelsAreRomanNumerals() {
		Assert.Equal(new[] {"I", "IV", "V", "IX", "X", "XIV", "XX"}, new[] {1, 4, 5, 9, 10, 14, 20}.Select(Data.getRomeLevel));
	}

	[Fact]
	public void HexColoursTakeSixOrEightDigits() {
		Assert.Equal(new Color(1, 0, 0, 1), Data.HexToColor("FF0000"));
		Color c = Data.HexToColor("744F0E90");
		// Eight digits carry alpha, and each byte pair is divided by 255, so 90 becomes 144/255,
		// about 0.565. Six digits give alpha 1, as the red case shows.
		Assert.Equal((0x74 / 255f, 0x4F / 255f, 0x0E / 255f, 0x90 / 255f), (c.r, c.g, c.b, c.a));
	}

	[Fact]
	public void NationsAndTankTypesHaveTheirNames() {
		Assert.Equal(new[] {"REICH", "USSR", "USA", "FRANCE", "UK"}, new[] {1, 2, 3, 4, 5}.Select(Data.getCampName));
		Assert.Equal(new[] {"tank", "atSpg", "spg"}, new[] {1, 2, 3}.Select(Data.getTankType));
	}
}
