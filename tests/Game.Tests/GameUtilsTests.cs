/*
 * Checks the static helpers of GameUtils on small inputs: finding a child by name with search
 * options in a three-level hierarchy, parsing text into typed values, comparing arrays while
 * ignoring order, and cloning a mesh with several submeshes.
 */
using System;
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
		// The search reaches grandchildren but never returns the root itself, as the null result
		// for "Root" shows.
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
		// Only "1" or "True" parse as true, after surrounding spaces are trimmed; "yes" gives
		// false.
		Assert.False(GameUtils.ParseAsBool("yes"));
		Assert.Equal(1.5f, GameUtils.ParseStringToValue(typeof(float), "1.5"));
		Assert.Equal(KeyCode.Escape, GameUtils.ParseStringToValue(typeof(KeyCode), "Escape"));
		Assert.Null(GameUtils.ParseStringToValue(typeof(int), ""));
		Assert.Equal(new[] { 1, 2, 3 }, GameUtils.AppendArray(new[] { 1, 2 }, 3));
		// The assertions read alpha from the top byte (0x7F = 127) and red from the next byte
		// (0x33 = 51).
		Color c = GameUtils.ColorFromInt(0x7F336699);
		Assert.Equal(51 / 255f, c.r, 4);
		Assert.Equal(127 / 255f, c.a, 4);
	}

	[Fact]
	public void ArraysAndMeshesCompareAndCloneWhole()
	{
		Func<int, int, bool> same = (a, b) => a == b;
		Assert.True(GameUtils.IsArrayTheSameIgnoreOrder(new[] { 2, 1, 1 }, new[] { 1, 2, 1 }, same));
		// Repeats count: two 1s and one 2 differ from one 1 and two 2s, so this is not a set
		// comparison.
		Assert.False(GameUtils.IsArrayTheSameIgnoreOrder(new[] { 1, 1, 2 }, new[] { 1, 2, 2 }, same));
		Mesh mesh = new Mesh();
		mesh.vertices = new Vector3[4];
		mesh.subMeshCount = 2;
		mesh.SetTriangles(new[] { 0, 1, 2 }, 0);
		mesh.SetTriangles(new[] { 1, 2, 3 }, 1);
		// The triangles of each submesh must survive the clone, not just those of the first.
		Mesh clone = GameUtils.CloneMesh(mesh);
		Assert.Equal(new[] { 0, 1, 2 }, clone.GetTriangles(0));
		Assert.Equal(new[] { 1, 2, 3 }, clone.GetTriangles(1));
	}
}
