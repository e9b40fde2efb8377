/*
 * Builds FigVarList chains inside Engine.Build to check variable lookup through inheritsFrom,
 * duplicate and disabled handling, and range draws. It also walks a TinyXmlReader through nested
 * tags.
 */
using UnityEngine;
using Xunit;

/// <summary>F10: FigVarList inheritance and TinyXmlReader.</summary>
public class VarsAndXmlTests : TestBase
{
	static FigVarList List(string name, FigVarList parent, params FigVar[] vars)
	{
		FigVarList list = null;
		Engine.Build(delegate
		{
			list = new GameObject(name).AddComponent<FigVarList>();
			list.inheritsFrom = parent;
			foreach (FigVar v in vars) list.AddVar(v);
		});
		return list;
	}

	static FigVar Var(string name, int value) { FigVar v = new FigVar(value); v.name = name; return v; }

	[Fact]
	public void LocalVarsWinOverInheritedOnesAndDuplicatesAreSkipped()
	{
		FigVarList grand = List("grand", null, Var("Deep", 1), Var("HP", 5));
		FigVarList parent = List("parent", grand, Var("HP", 10), Var("Speed", 3));
		parent.RepopulateDict();
		FigVar off = Var("Off", 9);
		off.disabled = true;
		FigVarList child = List("child", parent, Var("HP", 20), Var("HP", 30), off);

		// The first local HP, 20, beats the duplicate 30, the parent's 10 and the grandparent's 5.
		// Speed comes from the parent and Deep from the grandparent, and the disabled Off is left
		// out.
		Assert.Equal(20, child.GetVar("HP").Int());
		Assert.Equal(3, child.GetVar("Speed").Int());
		Assert.Equal(1, child.GetVar("Deep").Int());
		Assert.False(child.VarExists("Off"));
		Assert.Contains(Debug.history, l => l.Contains("Duplicate variable named HP in object child"));

		// With true, only local variables are kept, so the parent's Speed is gone.
		child.RepopulateDict(true);
		Assert.False(child.VarExists("Speed"));
	}

	[Fact]
	public void RangesStayInsideTheirBounds()
	{
		FigVar v = new FigVar(0) { isRange = true, intMinValue = 1, intMaxValue = 3 };
		// With min 1 and max 3, fifty draws all fall in 1 to 2, so the maximum is never returned.
		for (int i = 0; i < 50; ++i) Assert.InRange(v.Int(), 1, 2);
	}

	[Fact]
	public void XmlReaderWalksElementsUntilTheClosingTag()
	{
		TinyXmlReader reader = new TinyXmlReader("<level><name> Wave 1 </name><count>3</count></level><after>x</after>");
		// Read with a tag name returns each tag in turn: level, name with trimmed content, the
		// closing name, count, and its close. It returns false at the closing level, with tagName
		// set to level, and a plain Read then goes on to after.
		Assert.True(reader.Read("level"));
		Assert.Equal("level", reader.tagName);
		Assert.True(reader.Read("level"));
		Assert.Equal("name", reader.tagName);
		Assert.Equal("Wave 1", reader.content);
		Assert.True(reader.Read("level"));
		Assert.False(reader.isOpeningTag);
		Assert.True(reader.Read("level"));
		Assert.Equal("3", reader.content);
		Assert.True(reader.Read("level"));
		Assert.False(reader.Read("level"));
		Assert.Equal("level", reader.tagName);
		Assert.True(reader.Read());
		Assert.Equal("after", reader.tagName);
	}
}
