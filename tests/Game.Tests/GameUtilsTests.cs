using FendaRel;
using UnityEngine;
using Xunit;

/// <summary>J40: the static helpers of GameUtils.</summary>
public class GameUtilsTests : GameTest
{
	[Fact]
	public void ChildrenAreFoundByNameWithTheSearchOptions()
	{
		GameObject root = new GameObject("Root");
		GameObject mid = new GameObject("Panel");
		mid.transform.parent = root.transform;
		GameObject leaf = new GameObject("BtnClose");
		leaf.transform.parent = mid.transform;
		Assert.Same(leaf, GameUtils.FindChildByName(root, "BtnClose"));
		Assert.Same(leaf, GameUtils.FindChildByName(root, "btnclose", SearchOptions.IgnoreCase));
		Assert.Same(leaf, GameUtils.FindChildByName(root, "Btn", SearchOptions.StartWith));
		Assert.Null(GameUtils.FindChildByName(root, "Root"));
		Assert.Equal("/Root/Panel/BtnClose", GameUtils.GetGameObjectFullName(leaf));
	}

	[Fact]
	public void ValuesParseFromText()
	{
		Assert.True(GameUtils.ParseAsBool(" 1 "));
		Assert.True(GameUtils.ParseAsBool("True"));
		Assert.False(GameUtils.ParseAsBool("yes"));
		Assert.Equal(1.5f, GameUtils.ParseStringToValue(typeof(float), "1.5"));
		Assert.Equal(KeyCode.Escape, GameUtils.ParseStringToValue(typeof(KeyCode), "Escape"));
		Assert.Null(GameUtils.ParseStringToValue(typeof(int), ""));
		Assert.Equal(new[] { 1, 2, 3 }, GameUtils.AppendArray(new[] { 1, 2 }, 3));
		Color c = GameUtils.ColorFromInt(0x7F336699);
		Assert.Equal(51 / 255f, c.r, 4);
		Assert.Equal(127 / 255f, c.a, 4);
	}
}
