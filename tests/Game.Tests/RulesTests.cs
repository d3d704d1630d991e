using Xunit;

/// <summary>The small rules the map reader and the payments rest on.</summary>
public class RulesTests
{
	[Fact]
	public void MapTextSearchReadsNumbersBoolsAndStopsAtTheBlockEnd()
	{
		// The layer properties as MapClass reads them: the value starts 28 after "SpeedX" and 26 after "WrapX".
		string text = "<property name=\"SpeedX\" type=\"float\" value=\"-1.5\"/><property name=\"WrapX\" type=\"bool\" value=\"true\"/><data>width=\"12\"";

		var speed = StringSearchClass.FindProperty(ref text, 0, "SpeedX", "<data>");
		Assert.True(speed.wasfound);
		var num = StringSearchClass.GetNumberAtPos(ref text, speed.indexat + 28);
		Assert.Equal(-1.5f, num.floatnum);

		var wrap = StringSearchClass.FindProperty(ref text, 0, "WrapX", "<data>");
		Assert.True(StringSearchClass.GetBoolAtPos(ref text, wrap.indexat + 26).boolvalue);

		// A property past the stop text is not found: the search stays inside one block.
		Assert.False(StringSearchClass.FindProperty(ref text, 0, "width=", "<data>").wasfound);
		var width = StringSearchClass.GetPropertyValue2(ref text, 0, 7, "width=");
		Assert.Equal(12, width.number);
	}

	[Fact]
	public void GoldGetsTheWealthBonusAndStaysBetweenZeroAndTheCap()
	{
		var gold = new CurrencyClass();
		gold.SetMax(1000);
		gold.Give(200, 120);
		Assert.Equal(204, gold.Count());

		gold.Give(5000, 0);
		Assert.Equal(1000, gold.Count());

		gold.Give(-1500, 0);
		Assert.Equal(0, gold.Count());
	}
}
