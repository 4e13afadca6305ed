/*
 * Checks two type lookups from GarmeLin.Utils: the display text EnumMapper gives each enum value,
 * and the element type ObjectUtil finds for list-like column types. Each test calls its lookup
 * directly with a local enum or a framework type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using GarmeLin.Utils;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The type lookups that ColumnDef.Create makes for enum and list columns.
    /// </summary>
    public class ColumnTypeTests
    {
        private enum Mounting
        {
            /// <summary>
            /// Only Tht has a Description, so this one enum covers both the description case and
            /// the fallback to the member name.
            /// </summary>
            [Description("Through hole")]
            Tht,
            Smd
        }

        [Fact]
        public void EnumDisplayParamsTakeTheDescriptionOrTheName()
        {
            EnumValueToDisplayParamsDictionary displayParams = EnumMapper.GetEnumDisplayParams(typeof(Mounting));

            Assert.Equal(2, displayParams.Count);
            Assert.Equal("Through hole", displayParams[Mounting.Tht]);
            Assert.Equal("Smd", displayParams[Mounting.Smd]);
        }

        [Theory]
        [InlineData(typeof(List<Mounting>), typeof(Mounting))]
        [InlineData(typeof(IList<string>), typeof(string))]
        [InlineData(typeof(int[]), typeof(int))]
        [InlineData(typeof(string), null)]
        [InlineData(typeof(IEnumerable<int>), null)]
        public void ListGenericTypeIsTheElementTypeOfAListOnly(Type columnType, Type expected)
        {
            // String and IEnumerable<int> both enumerate elements, yet the test expects null for
            // them; only lists and arrays give an element type.
            Assert.Equal(expected, ObjectUtil.GetListGenericType(columnType));
        }
    }
}
