/*
 * Every test builds its own values and asserts on their types, texts and compare results, so no
 * state passes between tests. Within a test, the steps often act on one value in turn, so their
 * order matters. The one shared object is the static CVariantValue.Empty, which is cloned before
 * it is changed.
 */
using System;
using System.Globalization;
using Xunit;
using LANTAVIA.Libraries.Core;

//-----------------------------------------------------------------------
//	Tests of the jobs of CVariantValue and CValueInterval, one a job,
//	then the rules those jobs rest on. Text results go through
//	ToAnsiString or an explicit culture.
//-----------------------------------------------------------------------
namespace LANTAVIA.Libraries.Core.Tests
{
    public class CVariantValueTests
    {
        //-----------------------------------------------
        //  JOBS
        //-----------------------------------------------

        [Fact]
        public void HoldsAndConvertsATypedValue()
        {
            Assert.Equal(TypeCode.Int64, new CVariantValue((object)5L).DataType);
            // The Double 2.5 forced to Int32 is expected as 2, not 3.
            Assert.Equal("2", new CVariantValue(2.5, TypeCode.Int32).ToAnsiString());
            // Empty text converted to Int32 gives the number 0, not the Empty value.
            Assert.Equal("0", new CVariantValue("", TypeCode.Int32).ToAnsiString());
            Assert.Equal("0", new CVariantValue(TypeCode.Double).ToAnsiString());
            CVariantValue val = new CVariantValue((object)"abc", TypeCode.String);
            val.Precision = 2;
            // A copy of a copy must keep both the value, compared with ==, and the Precision
            // setting.
            CVariantValue clone = new CVariantValue(val).Clone();
            Assert.True(clone == val);
            Assert.Equal(2, clone.Precision);
            Assert.True(CVariantValue.Empty.IsEmpty);
        }

        [Fact]
        public void ParsesText()
        {
            // A point between digit groups and a comma before the decimals read as 1234.5, which
            // ToAnsiString writes with a point.
            Assert.Equal("1234.5", CVariantValue.Parse("1.234,5", TypeCode.Double).ToAnsiString());
            Assert.Equal("1500", CVariantValue.TryParse("1.5E3", TypeCode.Double).ToAnsiString());
            // Parse turns empty text into 0, while TryParse on unreadable text yields Empty.
            Assert.Equal("0", CVariantValue.Parse("", TypeCode.Int32).ToAnsiString());
            Assert.True(CVariantValue.TryParse("abc", TypeCode.Int32).IsEmpty);
        }

        [Fact]
        public void TellsTheTypeOfText()
        {
            char decChar = '\0';
            bool hasDigChar = false;
            // Both characters occur, and the comma is reported as decimal because it comes last;
            // hasDigChar shows that groups were found.
            Assert.Equal(TypeCode.Double, CVariantValue.TypeToParse("1.234,5", ref decChar, ref hasDigChar));
            Assert.Equal(',', decChar);
            Assert.True(hasDigChar);
            Assert.Equal(TypeCode.Int32, CVariantValue.TypeToParse("-12"));
            Assert.Equal(TypeCode.String, CVariantValue.TypeToParse("abc"));
        }

        [Fact]
        public void WritesAValueAsText()
        {
            CVariantValue val = new CVariantValue(1.5);
            // The culture passed in decides the decimal sign, here a comma.
            Assert.Equal("1,5", val.ToString(new CultureInfo("de-DE")));
            Assert.Equal("1.5", val.ToAnsiString());
            // The expected text comes from double.ToString on the same machine, so the check holds
            // under any culture.
            Assert.Equal(1.5.ToString(), val.ToString());
            Assert.Equal("2", val.ToString("0"));
            Assert.Equal("#NDEF#", CVariantValue.Empty.ToAnsiString());
            // ToString() follows the culture the class captured, the machine's, as 1.23.ToString() does
            val = new CVariantValue(1.2345);
            // With no Precision set, the whole value is written.
            Assert.Equal(1.2345.ToString(), val.ToPrecisionString());
            // A Precision of 0.01 cuts 1.2345 to two decimals, 1.23.
            val.Precision = 0.01;
            Assert.Equal(1.23.ToString(), val.ToPrecisionString());
            val = new CVariantValue(1.2345f);
            val.Precision = 0.1;
            // For a Single, Precision 0.1 gives one decimal, matching 1.2f.ToString().
            Assert.Equal(1.2f.ToString(), val.ToPrecisionString());
            val = new CVariantValue("abcdef");
            Assert.True(val.IsValid);
            val.Precision = 3;
            // For a string, Precision is a character count: three of "abcdef" are kept. The test
            // expects IsValid to be false afterwards.
            Assert.Equal("abc", val.ToPrecisionString());
            Assert.False(val.IsValid);
        }

        [Fact]
        public void ComparesTwoValues()
        {
            CVariantValue one = new CVariantValue(1, TypeCode.Int32);
            CVariantValue two = new CVariantValue(2, TypeCode.Int32);
            Assert.True(one < two && two > one && one <= two && two >= one && one != two);
            Assert.True(one == new CVariantValue(1, TypeCode.Int32));
            Assert.True(one.Equals(new CVariantValue(1, TypeCode.Int32)));
            // Finding an equal but separate value in a HashSet needs GetHashCode to agree with
            // Equals.
            Assert.Contains(new CVariantValue(1, TypeCode.Int32), new System.Collections.Generic.HashSet<CVariantValue> { one });
            Assert.Equal(CVariantValue.eCompare.pvLess, CVariantValue.Compare(one, two));
            Assert.Equal(CVariantValue.eCompare.pvGreater, CVariantValue.Compare(new CVariantValue("b"), new CVariantValue("a")));
            // the type must match: Int32 1 is not Int64 1
            Assert.False(one == new CVariantValue(1L, TypeCode.Int64));
            // Compare reports pvDiffTypes instead of comparing the numbers when the TypeCodes
            // differ.
            Assert.Equal(CVariantValue.eCompare.pvDiffTypes, CVariantValue.Compare(one, new CVariantValue(1L, TypeCode.Int64)));
        }

        [Fact]
        public void ComparesTwoStrings()
        {
            Assert.Equal(CVariantValue.eCompare.pvLess, CVariantValue.CompareLexicoString("ab", "abc"));
            Assert.Equal(CVariantValue.eCompare.pvGreater, CVariantValue.CompareLexicoString("abd", "abc"));
            Assert.Equal(CVariantValue.eCompare.pvEqual, CVariantValue.CompareLexicoNoCaseString("ABC", "abc"));
            // "z" is expected below "aa", so CompareGenericString is not a letter-by-letter order
            // like CompareLexicoString.
            Assert.Equal(CVariantValue.eCompare.pvLess, CVariantValue.CompareGenericString("z", "aa"));
            // Comma and point both count as the decimal sign here, so 1,5 equals 1.5.
            Assert.Equal(CVariantValue.eCompare.pvEqual, CVariantValue.CompareNumericString("1,5", "1.5"));
            // Compared as numbers, 10 > 9, though "1" sorts before "9" as text.
            Assert.Equal(CVariantValue.eCompare.pvGreater, CVariantValue.CompareNumericString("10", "9"));
        }

        [Fact]
        public void ComparesWithinATolerance()
        {
            CVariantValue val1 = new CVariantValue(1.0);
            CVariantValue val2 = new CVariantValue(1.1);
            // Without an interval the values are compared exactly, so 1.0 is less than 1.1.
            Assert.Equal(CVariantValue.eCompare.pvLess, val1.CompareInterval(val2));
            // The difference 0.1 is within the tolerance 0.2, so the result is pvEpsilon.
            Assert.Equal(CVariantValue.eCompare.pvEpsilon, val1.CompareInterval(val2, new CValueInterval(0.2)));
        }

        [Fact]
        public void AnswersAboutTypes()
        {
            Assert.True(CVariantValue.IsFloatingType(TypeCode.Single));
            // Char counts as an integer type here and as a string type below; Boolean is not an
            // integer type.
            Assert.True(CVariantValue.IsIntegerType(TypeCode.Char) && !CVariantValue.IsIntegerType(TypeCode.Boolean));
            Assert.True(CVariantValue.IsBinaryType(TypeCode.Byte) && !CVariantValue.IsBinaryType(TypeCode.Int16));
            Assert.True(CVariantValue.IsStringType(TypeCode.Char));
            Assert.False(CVariantValue.IsSupportedType(TypeCode.Decimal));
            Assert.Equal("UInt16", CVariantValue.TypeToString(TypeCode.UInt16));
            Assert.Equal(TypeCode.Double, CVariantValue.StringToType("Double"));
            // StringToType is case-sensitive: "double" gives TypeCode.Empty.
            Assert.Equal(TypeCode.Empty, CVariantValue.StringToType("double"));
            CVariantValue val = new CVariantValue(0, TypeCode.Int32);
            Assert.Equal("Int32", val.GetTypeString());
            // A zero Int32 is IsNull yet not IsEmpty: null means a zero value, empty means no
            // value.
            Assert.True(val.IsInteger && val.IsNull && !val.IsFloating && !val.IsString && !val.IsEmpty);
            Assert.True(CVariantValue.IsNaN(new CVariantValue(double.NaN)));
            Assert.True(CVariantValue.IsInfinity(new CVariantValue(float.PositiveInfinity)));
            Assert.False(CVariantValue.IsNaN(val));
        }

        [Fact]
        public void GivesTheLimitsOfAType()
        {
            Assert.Equal("-32768", CVariantValue.MinValue(TypeCode.Int16).ToAnsiString());
            Assert.Equal("255", CVariantValue.MaxValue(TypeCode.Byte).ToAnsiString());
            // The maximum must survive a round trip through invariant text.
            Assert.True(CVariantValue.MaxValue(TypeCode.Double) == new CVariantValue(double.MaxValue.ToString(CultureInfo.InvariantCulture), TypeCode.Double));
            // DateTime has no limit here, so Empty comes back.
            Assert.True(CVariantValue.MinValue(TypeCode.DateTime).IsEmpty);
        }

        [Fact]
        public void ReadsAndWritesTheHeldValue()
        {
            CVariantValue val = new CVariantValue(5, TypeCode.Int32);
            int nValue = 0;
            double fValue = 0.0;
            Assert.True(val.GetValue(ref nValue));
            Assert.Equal(5, nValue);
            // GetValue succeeds only when the ref type matches the held type; an Int32 value is
            // not read into a double.
            Assert.False(val.GetValue(ref fValue));
            // SetValue refuses a Double on an Int32 value but takes an int.
            Assert.False(val.SetValue(1.5));
            Assert.True(val.SetValue(7));
            // The held 7 is read as 7.0, and pvTypeChanged reports that a conversion took place.
            Assert.Equal(CVariantValue.eConvertValue.pvTypeChanged, val.GetConvertValue(ref fValue));
            Assert.Equal(7.0, fValue);
            // Text "12" is converted into the held Int32.
            Assert.Equal(CVariantValue.eConvertValue.pvTypeChanged, val.SetConvertValue("12"));
            Assert.Equal("12", val.ToAnsiString());
            val.SetNull();
            // SetNull leaves the type and sets the value to zero.
            Assert.Equal("0", val.ToAnsiString());
        }

        [Fact]
        public void WorksOnBits()
        {
            CVariantValue val = new CVariantValue(5, TypeCode.Int32);
            // 5 is binary 101: bit 0 is 1, bit 1 is 0 and bit 2 is 1, here returned as Boolean
            // "True".
            Assert.Equal("1", val.PleaseABit(0).ToAnsiString());
            Assert.Equal("0", val.PleaseABit(1).ToAnsiString());
            Assert.Equal("True", val.PleaseABit(2, TypeCode.Boolean).ToAnsiString());
            // Bit 32 lies beyond a 32-bit Int32, so 0 is returned.
            Assert.Equal("0", val.PleaseABit(32).ToAnsiString());
            CVariantValue bits = new CVariantValue((object)(byte)0x0F);
            bits.Or(new CVariantValue((object)(byte)0xF0));
            // 0x0F | 0xF0 = 0xFF = 255.
            Assert.Equal("255", bits.ToAnsiString());
            // values of another type are not combined
            bits.Or(new CVariantValue(1, TypeCode.Int32));
            Assert.Equal("255", bits.ToAnsiString());
        }

        //-----------------------------------------------
        //  RULES
        //-----------------------------------------------

        [Fact]
        public void IntervalCompareBranches()
        {
            CValueInterval interval = new CValueInterval(0.5);
            CVariantValue one = new CVariantValue(1, TypeCode.Int32);
            // The interval reads both values as Double, so Int32 1 equals Double 1.0, where
            // Compare would give pvDiffTypes.
            Assert.Equal(CVariantValue.eCompare.pvEqual, interval.Compare(one, new CVariantValue(1.0)));
            // The difference is exactly 0.5, so the tolerance bound is inclusive.
            Assert.Equal(CVariantValue.eCompare.pvEpsilon, interval.Compare(one, new CVariantValue(1.5)));
            // A difference of 0.75 exceeds 0.5, so plain ordering applies.
            Assert.Equal(CVariantValue.eCompare.pvLess, interval.Compare(one, new CVariantValue(1.75)));
            // The text "2,5" converts to 2.5, which is greater than 1.
            Assert.Equal(CVariantValue.eCompare.pvGreater, interval.Compare(new CVariantValue("2,5"), one));
            // If either value fails to convert, as Empty and "abc" do, the result is pvNonCompare.
            Assert.Equal(CVariantValue.eCompare.pvNonCompare, interval.Compare(one, CVariantValue.Empty));
            Assert.Equal(CVariantValue.eCompare.pvNonCompare, interval.Compare(new CVariantValue("abc"), one));
        }

        /// <summary>
        /// The cases fix which texts are read as numbers. "1E5" is Double while "12E5" is String,
        /// and an incomplete or trailing exponent is String. A single comma is read as a decimal.
        /// Points every three digits give an integer, but a broken group gives String, as do mixed
        /// separators out of order, separators alone, a lone sign and blanks.
        /// </summary>
        [Theory]
        [InlineData("1E5", TypeCode.Double)]
        [InlineData("-1.5e-3", TypeCode.Double)]
        [InlineData("12E5", TypeCode.String)]
        [InlineData("1E", TypeCode.String)]
        [InlineData("1E-", TypeCode.String)]
        [InlineData("1E5x", TypeCode.String)]
        [InlineData("1,234", TypeCode.Double)]
        [InlineData("1.234.567", TypeCode.Int32)]
        [InlineData("1.234.56", TypeCode.String)]
        [InlineData("1,23,4", TypeCode.String)]
        [InlineData("1,234.567.8", TypeCode.String)]
        [InlineData(".,", TypeCode.String)]
        [InlineData("-", TypeCode.String)]
        [InlineData("   ", TypeCode.String)]
        public void TypeToParseRules(string szValue, TypeCode expected)
        {
            Assert.Equal(expected, CVariantValue.TypeToParse(szValue));
        }

        [Theory]
        [InlineData("12,5", "12.5")]
        [InlineData("12.5", "12.5")]
        [InlineData("1,234.5", "1234.5")]
        [InlineData("1.234.567,5", "1234567.5")]
        [InlineData("1,234,567.5", "1234567.5")]
        [InlineData("1,234,567", "1234567")]
        [InlineData("-1,5e-3", "-0.0015")]
        public void ReadsDecimalCommaOrPoint(string szValue, string expected)
        {
            // The constructor, Parse and TryParse must agree. For example, "1.234.567,5" reads
            // points as groups and the comma as decimal, giving 1234567.5.
            Assert.Equal(expected, new CVariantValue(szValue, TypeCode.Double).ToAnsiString());
            Assert.Equal(expected, CVariantValue.Parse(szValue, TypeCode.Double).ToAnsiString());
            Assert.Equal(expected, CVariantValue.TryParse(szValue, TypeCode.Double).ToAnsiString());
        }

        [Fact]
        public void FailedConversionsEndEmpty()
        {
            Assert.True(new CVariantValue("abc", TypeCode.Int32).IsEmpty);
            Assert.True(new CVariantValue(CVariantValue.cEmptyString, TypeCode.Double).IsEmpty);
            // A value that fails to convert ends as Empty rather than a partial value. Here 300
            // lies outside Byte's 0 to 255.
            Assert.True(new CVariantValue("300", TypeCode.Byte).IsEmpty);
            // 1e20 lies outside the Int32 range.
            Assert.True(new CVariantValue(1e20, TypeCode.Int32).IsEmpty);
            Assert.True(new CVariantValue(1, TypeCode.DateTime).IsEmpty);
            // Empty's own text, converted back to Int32, stays Empty.
            Assert.True(new CVariantValue(CVariantValue.Empty.ToAnsiString(), TypeCode.Int32).IsEmpty);
        }

        [Fact]
        public void ConvertValueResultCodes()
        {
            CVariantValue val = new CVariantValue(5, TypeCode.Int32);
            Assert.Equal(CVariantValue.eConvertValue.pvSucceeded, val.SetConvertValue(new CVariantValue(6, TypeCode.Int32)));
            // Failed conversions return pvFailed and leave the held 6 unchanged, as the next check
            // shows.
            Assert.Equal(CVariantValue.eConvertValue.pvFailed, val.SetConvertValue(CVariantValue.Empty));
            Assert.Equal(CVariantValue.eConvertValue.pvFailed, val.SetConvertValue("abc"));
            Assert.Equal("6", val.ToAnsiString());
            // Empty is cloned first, so the shared static value is never changed.
            CVariantValue empty = CVariantValue.Empty.Clone();
            Assert.Equal(CVariantValue.eConvertValue.pvSucceeded, empty.SetConvertValue(1.5));
            // An empty value takes the incoming type, Double, and reports pvSucceeded, not
            // pvTypeChanged.
            Assert.Equal(TypeCode.Double, empty.DataType);
            CVariantValue res = null;
            // This overload writes the converted value to res and leaves val as it was.
            Assert.Equal(CVariantValue.eConvertValue.pvTypeChanged, val.GetConvertValue(TypeCode.String, ref res));
            Assert.Equal("6", res.ToAnsiString());
            Assert.Equal(CVariantValue.eConvertValue.pvFailed, CVariantValue.Empty.GetConvertValue(TypeCode.Int32, ref res));
            long lValue = 3;
            Assert.Equal(CVariantValue.eConvertValue.pvFailed, new CVariantValue("abc").GetConvertValue(ref lValue));
            // A failed GetConvertValue leaves the ref argument at its old value, 3.
            Assert.Equal(3, lValue);
        }
    }
}
