/*
 * Pins down the helper extensions and lookup tables: CrossProduct's ordering and empty case,
 * ToEnum with names, numeric strings and ints, and how the Dictionaries entries are keyed.
 */
using System.Linq;
using Dravovel.MenuGrids;
using Dravovel.Models;
using Xunit;

namespace Dravovel.Tests
{
    public class ExtensionsTests
    {
        [Fact]
        public void CrossProductGivesOneVariantPerCombinationOfTickedValues()
        {
            var groups = new[] { new[] { "Piros", "Kék" }, new[] { "160", "180", "200" } };

            var variants = groups.CrossProduct().Select(v => string.Join(" ", v)).ToList();

            // The first group varies fastest: each size is paired with every colour before moving
            // to the next size.
            Assert.Equal(new[] { "Piros 160", "Kék 160", "Piros 180", "Kék 180", "Piros 200", "Kék 200" }, variants);
            // A single empty group yields no variants at all.
            Assert.Empty(new[] { new[] { "Piros" }, new string[0] }.CrossProduct());
        }

        [Fact]
        public void ToEnumReadsNamesAndNumbersAndFallsBackToDefault()
        {
            Assert.Equal(HeveroProp1.Jobbos, "jobbos".ToEnum<HeveroProp1>());
            Assert.Equal(HeveroProp1.Balos, "7".ToEnum<HeveroProp1>());
            Assert.Equal(ProdType.Sarok, 50.ToEnum<ProdType>());
        }

        [Fact]
        public void PropValueNamesAreKeyedByTheValueThatIsSaved()
        {
            // One table is indexed by the enum value itself, while the Francia table below is
            // indexed by its int.
            Assert.Equal("LabvegrolNyilo", Dictionaries.HeveroProp1String[(HeveroProp1)2]);
            Assert.Equal("Takaros", Dictionaries.FranciaagyProp1String[(int)FranciaagyProp1.Takaros]);
            Assert.Equal(4, Dictionaries.HeveroProp2String.Count);
        }
    }
}
