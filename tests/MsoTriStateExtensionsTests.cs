/*
 * Checks that GetMsoTriState maps true to msoTrue and false to msoFalse, and that GetBoolValue
 * maps them back; only these two enum members are tested.
 */
using caltevia.Common.Office.Extensions;
using Microsoft.Office.Core;
using Xunit;

namespace caltevia.Common.Office.Tests
{
    public class MsoTriStateExtensionsTests
    {
        [Fact]
        public void BoolAndMsoTriStateTurnIntoEachOther()
        {
            Assert.Equal(MsoTriState.msoTrue, true.GetMsoTriState());
            Assert.Equal(MsoTriState.msoFalse, false.GetMsoTriState());
            Assert.True(MsoTriState.msoTrue.GetBoolValue());
            Assert.False(MsoTriState.msoFalse.GetBoolValue());
        }
    }
}
