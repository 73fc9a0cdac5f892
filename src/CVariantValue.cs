/*
 * Holds one boxed value of a primitive TypeCode type (bool, char, the integer types, float, double
 * or string), plus a precision, and converts values between those types. The runtime type of the
 * stored object is the variant's type, with no separate type field, so DataType, the operators and
 * GetValue all read the type back from m_Value, and null means empty. Constructors, Parse and
 * ConvertFrom all go through the private Convert. Convert checks text with TypeToParse, normalises
 * separators with ConvertCulture, then calls System.Convert.ChangeType, and on any failure returns
 * null, giving an empty variant instead of an exception. Formatting uses a culture captured from
 * CurrentCulture when the class is initialised, while ToAnsiString and the min/max text checks use
 * the invariant culture.
 */
using System;
using System.Text;
using System.Globalization;

//-----------------------------------------------------------------------
//	CLASS CVariantValue
//
//  REFERENCES:
//     - CValueInterval
//
//  DESCRIPTION:
//	   Wrapper around a typed value
//
//-----------------------------------------------------------------------
namespace LANTAVIA.Libraries.Core
{
    /// <summary>
    /// The empty state is m_Value == null; every member maps that to TypeCode.Empty, and the static
    /// Empty instance is one such value shared by all callers.
    /// </summary>
    [Serializable]
    public class CVariantValue
    {

        //-----------------------------------------------
        //  CONST
        //-----------------------------------------------

        /// Constant indicating invalid string value
        public const string cEmptyString = "#NDEF#"; // this is reserved keyword

        //-----------------------------------------------
        //  STATIC MEMBERS
        //-----------------------------------------------

        /// STATIC: empty value
        static public readonly CVariantValue Empty = new CVariantValue((object)null);

        /// STATIC member
        static private TTypeTableItem[] m_TypeTable = new TTypeTableItem[]
        {
                new TTypeTableItem( TypeCode.Boolean.ToString(), TypeCode.Boolean ),
                new TTypeTableItem( TypeCode.Char.ToString(), TypeCode.Char ),
                new TTypeTableItem( TypeCode.Byte.ToString(), TypeCode.Byte ),
                new TTypeTableItem( TypeCode.Int16.ToString(), TypeCode.Int16 ),
                new TTypeTableItem( TypeCode.UInt16.ToString(), TypeCode.UInt16 ),
                new TTypeTableItem( TypeCode.Int32.ToString(), TypeCode.Int32 ),
                new TTypeTableItem( TypeCode.UInt32.ToString(), TypeCode.UInt32 ),
                new TTypeTableItem( TypeCode.Int64.ToString(), TypeCode.Int64 ),
                new TTypeTableItem( TypeCode.UInt64.ToString(), TypeCode.UInt64 ),
                new TTypeTableItem( TypeCode.Single.ToString(), TypeCode.Single ),
                new TTypeTableItem( TypeCode.Double.ToString(), TypeCode.Double ),
                new TTypeTableItem( TypeCode.String.ToString(), TypeCode.String )
        };

        /// STATIC: actual culture
        protected static CultureInfo m_Culture = CultureInfo.CurrentCulture;

        //-----------------------------------------------
        //  ATTRIBUTES
        //-----------------------------------------------

        /// MEMBER: Precison of the value
        private double m_Precision = 0.0;

        /// MEMBER: Data value of the variant
        protected object m_Value = null;

        //-----------------------------------------------
        //  CONSTRUCTORS
        //-----------------------------------------------

        /// Constructor
        private CVariantValue()
        {
        }
		/// <summary>
		/// Starts with the type's null value through Null: 0 for numbers, false for Boolean, "" for
		/// String. TypeCode.Empty, or a type ChangeType cannot build from a long, leaves the
		/// variant empty.
		/// </summary>
		public CVariantValue(TypeCode type)
        {
            m_Value = Null(type);
        }
		public CVariantValue(object objValue)
        {
            // The target type is the object's own type code, so Convert takes its same-type
            // shortcut and stores the object as it is; a null argument gives an empty variant.
            m_Value = Convert(objValue, GetTypeCode(objValue));
        }
        public CVariantValue(long nValue, TypeCode type)
        {
            // A value out of range for the target, such as 300L into Byte, makes ChangeType throw;
            // Convert catches it and the variant stays empty.
            m_Value = Convert(nValue, type);
        }
        public CVariantValue(int nValue, TypeCode type)
        {
            m_Value = Convert(nValue, type);
        }
        public CVariantValue(double fValue, TypeCode type)
        {
            // Double to an integer type goes through ChangeType, which rounds to the nearest value
            // with ties to even: 2.5 becomes 2 and 3.5 becomes 4.
            m_Value = Convert(fValue, type);
        }
        public CVariantValue(object objValue, TypeCode type)
        {
            m_Value = Convert(objValue, type);
        }
        public CVariantValue(string szValue, TypeCode type)
        {
            // A blank string for a non-string type gives zero instead of empty, so ("", Int32)
            // holds 0, while ("abc", Int32) is empty because TypeToParse rejects the text. Unlike
            // Parse, the text is not trimmed here.
            if ((type != TypeCode.String) && (szValue == string.Empty))
                m_Value = Convert(0L, type);
            else
                m_Value = Convert(szValue, type);
        }
        public CVariantValue(CVariantValue val)
        {
            // Copies the value reference and the precision; this is the only constructor that
            // carries precision, all others start at 0.
            m_Value = val.m_Value;
            m_Precision = val.m_Precision;
        }
        public CVariantValue Clone()
        {
            // The copy keeps the precision; RoundPrecision relies on this for values it returns
            // unchanged.
            return new CVariantValue(this);
        }

        // STATIC: minimum for a type
        static private object MinObjValue(TypeCode type)
        {
            // For Single and Double these are the most negative finite values, not the smallest
            // positive ones. For String the limit is a one-character string holding char zero.
            switch (type)
            {
                case TypeCode.Empty: return null;
                case TypeCode.Boolean: return false;
                case TypeCode.Char: return System.Char.MinValue;
                case TypeCode.Byte: return System.Byte.MinValue;
                case TypeCode.Int16: return System.Int16.MinValue;
                case TypeCode.UInt16: return System.UInt16.MinValue;
                case TypeCode.Int32: return System.Int32.MinValue;
                case TypeCode.UInt32: return System.UInt32.MinValue;
                case TypeCode.Int64: return System.Int64.MinValue;
                case TypeCode.UInt64: return System.UInt64.MinValue;
                case TypeCode.Single: return System.Single.MinValue;
                case TypeCode.Double: return System.Double.MinValue;
                case TypeCode.String: return System.Char.MinValue.ToString();
            }
            // TypeCode values outside the switch (Object, DBNull, SByte, Decimal, DateTime) have
            // no limit and give null, which makes IsMinValue false and MinValue return Empty.
            return null;
        }
        // STATIC: maximum for a type
        static private object MaxObjValue(TypeCode type)
        {
            // Mirror of MinObjValue: Boolean's maximum is true, and String's is a one-character
            // string of Char.MaxValue.
            switch (type)
            {
                case TypeCode.Empty: return null;
                case TypeCode.Boolean: return true;
                case TypeCode.Char: return System.Char.MaxValue;
                case TypeCode.Byte: return System.Byte.MaxValue;
                case TypeCode.Int16: return System.Int16.MaxValue;
                case TypeCode.UInt16: return System.UInt16.MaxValue;
                case TypeCode.Int32: return System.Int32.MaxValue;
                case TypeCode.UInt32: return System.UInt32.MaxValue;
                case TypeCode.Int64: return System.Int64.MaxValue;
                case TypeCode.UInt64: return System.UInt64.MaxValue;
                case TypeCode.Single: return System.Single.MaxValue;
                case TypeCode.Double: return System.Double.MaxValue;
                case TypeCode.String: return System.Char.MaxValue.ToString();
            }
            return null;
        }
        /// <summary>
        /// objValue is always overwritten, even when the result is false; Convert calls this before
        /// IsMaxValue, so the output ends up holding whichever limit matched.
        /// </summary>
        private static bool IsMinValue(string szValue, TypeCode type, ref object objValue)
        {
            objValue = MinObjValue(type);
            if (objValue == null)
                return false;
            // The text of the limit comes from the invariant culture, so it only matches input
            // already normalised by ConvertCulture, as Convert passes it.
            if (ToString(objValue, CultureInfo.InvariantCulture) == szValue)
                return true;
            return false;
        }
        private static bool IsMaxValue(string szValue, TypeCode type, ref object objValue)
        {
            objValue = MaxObjValue(type);
            if (objValue == null)
                return false;
            if (ToString(objValue, CultureInfo.InvariantCulture) == szValue)
                return true;
            return false;
        }
        /// <summary>
        /// The culture applies only to Double and Single; every other type uses its own
        /// parameterless ToString.
        /// </summary>
        private static string ToString(object objValue, CultureInfo culture)
        {
            try
            {
                TypeCode type = GetTypeCode(objValue);
                if (type == TypeCode.Double)
                {
                    double fValue = (double)objValue;
                    // Under a culture whose decimal separator is a comma, 3.5 is written "3,5";
                    // ConvertCulture turns that back into "3.5" when it is parsed.
                    return fValue.ToString(culture);
                }
                if (type == TypeCode.Single)
                {
                    float fValue = (float)objValue;
                    return fValue.ToString(culture);
                }
                return objValue.ToString();
            }
            catch (System.Exception)
            {
                // A null object reaches objValue.ToString() as TypeCode.Empty and throws, so null
                // also ends up here and yields the cEmptyString marker.
                return cEmptyString;
            }
        }
        /// <summary>
        /// Normalises the text so the invariant culture can parse it. A lone comma, or a comma with
        /// dots only before it, is the decimal separator: "1.234,5" becomes "1234.5", "12,5"
        /// becomes "12.5" and "1,234" becomes "1.234". "1,234.5", "1,234,567.5" and text without
        /// commas are returned unchanged.
        /// </summary>
        private static string ConvertCulture(string szValue)
        {
            int nIndLast = szValue.LastIndexOf(",");
            int nIndFirst = szValue.IndexOf(",");
            int nDotInd = szValue.IndexOf(".");
            bool bDecimalComma = false; // the comma is the decimal separator

            if (nIndLast == -1)
                // there is no ','
                bDecimalComma = false;
            else if (nIndLast == nIndFirst)
                // ',' is only once in the string
                bDecimalComma = ((nDotInd == -1) || (nDotInd < nIndLast)); //there is not '.' or '.' is in the front
            else
                bDecimalComma = ((nDotInd != -1) && (nDotInd < nIndFirst)); //'.' is only in the front of the ','

            if (!bDecimalComma) return szValue;
            // Dots are removed before commas become dots; in the opposite order the new decimal
            // point would be stripped as well.
            if (nDotInd != -1) szValue = szValue.Replace(".", string.Empty);
            if (nIndLast != -1) szValue = szValue.Replace(",", ".");

            return szValue;
        }
        /// <summary>
        /// Accepts every pair of types, so the check in Convert lets every conversion through to
        /// ChangeType.
        /// </summary>
        private static bool CanConvertFrom(TypeCode from, TypeCode to)
        {
            return true;
        }

        /// <summary>
        /// Only strings are cut: ("abcdef", 3) gives "abc". A string no longer than the precision,
        /// a non-string value, or precision 0 comes back as the same object.
        /// </summary>
        private static object AdjustPrecision(object objValue, int precision)
        {
            TypeCode type = GetTypeCode(objValue);
            if ((type != TypeCode.String) || (precision == 0))
                return objValue;

            string szValue = (string)objValue;
            if (szValue.Length <= precision)
                return objValue;
            return szValue.Substring(0, precision);
        }
        /// <summary>
        /// Every failure, thrown or detected, comes back as null, so callers must test the result
        /// for null rather than catch exceptions.
        /// </summary>
        private static object Convert(object objValue, TypeCode type, bool silent)
        {
            try
            {
                // TypeCode.Empty as a target empties any value, and a null source stays null
                // whatever the target.
                if ((objValue == null) || (type == TypeCode.Empty))
                    return null;
                // valores source y nuevo valor son iguales
                TypeCode srcType = GetTypeCode(objValue);
                // Same-type values are returned as the same object, so no trimming, precision or
                // parsing is applied; string-to-string never reaches the string branch below.
                if (srcType == type) return objValue;
                // comprobar que se puede convertir
                if (!CanConvertFrom(srcType, type)) return null;
                // si objeto a convertir es string
                if (srcType == TypeCode.String)
                {
                    string szValue = (string)objValue;
                    // Only non-string targets get here. The empty string and the cEmptyString
                    // marker written by ToString for empty variants both map back to empty.
                    if ((szValue == string.Empty) || (szValue == CVariantValue.cEmptyString))
                        return null;
                    // si la cadena no es numerica
                    if (type != TypeCode.String && TypeToParse(szValue) == TypeCode.String)
                        return null;
                    // "3,5" becomes "3.5", which works for a Double target; for Int32 the
                    // invariant parse rejects "3.5", so the result is empty rather than 3.
                    szValue = ConvertCulture(szValue); // hay que convertir culturas
                    object aValue = null; // hay que comprobar el max y el min
                    // The exact text of a type's limit maps straight to the limit object instead
                    // of being parsed by ChangeType.
                    if (IsMinValue(szValue, type, ref aValue) || IsMaxValue(szValue, type, ref aValue))
                        return aValue;
                    // The invariant culture is used because the text was just normalised to a dot
                    // decimal separator.
                    return System.Convert.ChangeType(szValue, type, CultureInfo.InvariantCulture);
                }
                // Non-string sources convert through IConvertible with the current culture, so a
                // double becoming a String is written with that culture's separator.
                return System.Convert.ChangeType(objValue, type);
            }
            catch (Exception)
            {
            }
            // error
            return null;
        }

        private static object Convert(object objValue, TypeCode type)
        {
            // Wrapper that always passes false for the third argument.
            return Convert(objValue, type, false);
        }

        private static object Null(TypeCode type)
        {
            // Builds the zero of each type: Int32 gives 0, Boolean false, Char '\0', String "". A
            // type ChangeType cannot make from a long gives null.
            if (type == TypeCode.Empty)
                return null;
            if (type == TypeCode.String)
                return string.Empty;
            return Convert(0L, type);
        }
        // STATIC
        private static CVariantValue RoundPrecision(CVariantValue val)
        {
            // Precision 0 means no limit, for strings and floating values alike
            if (val.m_Precision == 0.0)
                return val.Clone();
            // For strings the precision is a maximum length, with any fraction dropped by the int
            // cast: precision 3.7 keeps "abcdef" as "abc".
            if (val.IsString)
            {
                int nPrecision = (int)val.m_Precision;
                string szValue = val.ToString();
                if (szValue.Length <= nPrecision)
                    return val.Clone();
                // The new variant has precision 0, while the Clone branches keep the original
                // precision.
                return new CVariantValue(szValue.Substring(0, nPrecision), TypeCode.String);
            }
            if (val.IsFloating)
            {
                double fValue = System.Convert.ToDouble(val.m_Value);
                // Snaps to the nearest multiple of the precision: 1.237 with precision 0.05 gives
                // 1.237 / 0.05 = 24.74, which rounds to 25, and 25 * 0.05 = 1.25. Math.Round
                // rounds ties to even, so an exact 24.5 step count gives 24.
                fValue = System.Math.Round(fValue / val.m_Precision) * val.m_Precision;
                // The result is built through the double constructor but converted back to
                // DataType, so a Single stays a Single.
                return new CVariantValue(fValue, val.DataType);
            }
            // Integer, Boolean and Char values have no precision rule and come back as unchanged
            // copies.
            return val.Clone();
        }

        protected static TypeCode GetTypeCode(CVariantValue val)
        {
            if (val.IsEmpty) return TypeCode.Empty;
            // Type.GetTypeCode reports an enum by its underlying integer code and any other class
            // as TypeCode.Object.
            return System.Type.GetTypeCode(val.m_Value.GetType());
        }
        protected static TypeCode GetTypeCode(object objValue)
        {
            if (objValue == null) return TypeCode.Empty;
            return System.Type.GetTypeCode(objValue.GetType());
        }
        protected static bool IsEqualType(object objValue1, object objValue2)
        {
            // Two nulls count as the same type (both Empty), while null and any value do not.
            return GetTypeCode(objValue1) == GetTypeCode(objValue2);
        }
        protected static bool IsEqualType(CVariantValue val1, CVariantValue val2)
        {
            return IsEqualType(val1.m_Value, val2.m_Value);
        }
        /// <summary>
        /// On success this always reports pvTypeChanged, even when the value already had the
        /// requested type. Because resValue is assigned before the null test, a failed conversion
        /// leaves resValue null.
        /// </summary>
        protected static eConvertValue Convert(object objValue, TypeCode type, ref object resValue)
        {
            try
            {
                if (objValue == null)
                    return eConvertValue.pvFailed;
                resValue = Convert(objValue, type);
                if (resValue == null)
                    return eConvertValue.pvFailed;
                return eConvertValue.pvTypeChanged;
            }
            catch (System.Exception)
            {
                return eConvertValue.pvFailed;
            }
        }
        /// <summary>
        /// The target type is read from resValue's current contents. An empty target, or one of the
        /// same type, simply takes the source object and reports pvSucceeded. Otherwise the source
        /// is converted: Double 2.6 into an Int32 target becomes 3 with pvTypeChanged.
        /// </summary>
        protected static eConvertValue Convert(object objValue, ref object resValue)
        {
            try
            {
                if (objValue == null)
                    return eConvertValue.pvFailed;
                if ((resValue == null) || (IsEqualType(objValue, resValue)))
                {
                    resValue = objValue;
                    return eConvertValue.pvSucceeded;
                }
                return Convert(objValue, GetTypeCode(resValue), ref resValue);
            }
            catch (System.Exception)
            {
                return eConvertValue.pvFailed;
            }
        }

        protected static bool ToFloating(CVariantValue val1, CVariantValue val2, ref CVariantValue floating1, ref CVariantValue floating2)
        {
            // Both outputs start as Double zero, so ConvertFrom converts each input to Double
            // instead of taking its type.
            floating1 = new CVariantValue(TypeCode.Double);
            floating2 = new CVariantValue(TypeCode.Double);
            eConvertValue conv1 = floating1.ConvertFrom(val1, true);
            eConvertValue conv2 = floating2.ConvertFrom(val2, true);
            // True only when both inputs convert; an empty input fails, and a Double input counts
            // through pvSucceeded.
            return (conv1 != eConvertValue.pvFailed) && (conv2 != eConvertValue.pvFailed);
        }
        /// <summary>
        /// The variant keeps its own type and takes the source converted into it; an empty variant
        /// takes on the source's type. Precision is not touched. The notifyLog argument has no
        /// effect in this body.
        /// </summary>
        protected eConvertValue ConvertFrom(CVariantValue val, bool notifyLog)
        {
            // An empty source fails at once and leaves the current value as it is.
            if (val.IsEmpty)
                return eConvertValue.pvFailed;
            object tmp = m_Value;
            eConvertValue convert = Convert(val.m_Value, ref m_Value);
            if (convert == eConvertValue.pvSucceeded)
                return convert;
            // The ref conversion has already set m_Value to null on failure, so the saved value is
            // put back; without this a failed assignment would empty the variant.
            if (convert == eConvertValue.pvFailed)
                m_Value = tmp;
            return convert;
        }
        internal eConvertValue ConvertTo(TypeCode type)
        {
            // Unlike ConvertFrom, a failure here leaves the variant empty, because m_Value is
            // passed by ref and nothing restores it.
            return Convert(m_Value, type, ref m_Value);
        }

        // OPERATORS ====================================================================
        public static bool operator ==(CVariantValue val1, CVariantValue val2)
        {
            // check nulls
            if ((val1.m_Value == null) && (val2.m_Value == null))
                return true;
            // Values of different types are never equal, so Int32 1 and Int64 1 compare unequal,
            // and an empty variant equals only another empty one.
            if (IsEqualType(val1, val2) == false)
                return false;
            // Types outside the switch, such as Decimal or DateTime, compare unequal even when
            // their values match. Doubles follow IEEE rules, so NaN is not equal to NaN.
            switch (GetTypeCode(val1))
            {
                case TypeCode.Boolean: return (bool)val1.m_Value == (bool)val2.m_Value;
                case TypeCode.Char: return (char)val1.m_Value == (char)val2.m_Value;
                case TypeCode.Byte: return (System.Byte)val1.m_Value == (System.Byte)val2.m_Value;
                case TypeCode.Int16: return (System.Int16)val1.m_Value == (System.Int16)val2.m_Value;
                case TypeCode.UInt16: return (System.UInt16)val1.m_Value == (System.UInt16)val2.m_Value;
                case TypeCode.Int32: return (System.Int32)val1.m_Value == (System.Int32)val2.m_Value;
                case TypeCode.UInt32: return (System.UInt32)val1.m_Value == (System.UInt32)val2.m_Value;
                case TypeCode.Int64: return (System.Int64)val1.m_Value == (System.Int64)val2.m_Value;
                case TypeCode.UInt64: return (System.UInt64)val1.m_Value == (System.UInt64)val2.m_Value;
                case TypeCode.Single: return (System.Single)val1.m_Value == (System.Single)val2.m_Value;
                case TypeCode.Double: return (System.Double)val1.m_Value == (System.Double)val2.m_Value;
                case TypeCode.String: return (string)val1.m_Value == (string)val2.m_Value;
            }
            return false;
        }
        public static bool operator !=(CVariantValue val1, CVariantValue val2)
        {
            return !(val1 == val2);
        }
        public static bool operator >(CVariantValue val1, CVariantValue val2)
        {
            // check nulls
            if ((val1.m_Value == null) && (val2.m_Value == null))
                return false;
            // Empty against a value, or values of different types, are neither greater nor
            // smaller.
            if (IsEqualType(val1, val2) == false)
                return false;
            switch (GetTypeCode(val1))
            {
                // Boolean has no order here; > is always false for two Boolean values.
                case TypeCode.Boolean: return false;
                case TypeCode.Char: return (char)val1.m_Value > (char)val2.m_Value;
                case TypeCode.Byte: return (System.Byte)val1.m_Value > (System.Byte)val2.m_Value;
                case TypeCode.Int16: return (System.Int16)val1.m_Value > (System.Int16)val2.m_Value;
                case TypeCode.UInt16: return (System.UInt16)val1.m_Value > (System.UInt16)val2.m_Value;
                case TypeCode.Int32: return (System.Int32)val1.m_Value > (System.Int32)val2.m_Value;
                case TypeCode.UInt32: return (System.UInt32)val1.m_Value > (System.UInt32)val2.m_Value;
                case TypeCode.Int64: return (System.Int64)val1.m_Value > (System.Int64)val2.m_Value;
                case TypeCode.UInt64: return (System.UInt64)val1.m_Value > (System.UInt64)val2.m_Value;
                case TypeCode.Single: return (System.Single)val1.m_Value > (System.Single)val2.m_Value;
                case TypeCode.Double: return (System.Double)val1.m_Value > (System.Double)val2.m_Value;
                // Strings are ordered by UTF-16 code units through CompareLexicoString, not by
                // culture rules.
                case TypeCode.String: return CVariantValue.CompareLexicoString((string)val1.m_Value, (string)val2.m_Value) == eCompare.pvGreater;
            }
            return false;
        }
        public static bool operator >=(CVariantValue val1, CVariantValue val2)
        {
            // check nulls
            if ((val1.m_Value == null) && (val2.m_Value == null))
                return true;
            if (IsEqualType(val1, val2) == false)
                return false;
            switch (GetTypeCode(val1))
            {
                // Boolean pairs return false here as well, so true >= true is false, although ==
                // reports them equal.
                case TypeCode.Boolean: return false;
                case TypeCode.Char: return (char)val1.m_Value >= (char)val2.m_Value;
                case TypeCode.Byte: return (System.Byte)val1.m_Value >= (System.Byte)val2.m_Value;
                case TypeCode.Int16: return (System.Int16)val1.m_Value >= (System.Int16)val2.m_Value;
                case TypeCode.UInt16: return (System.UInt16)val1.m_Value >= (System.UInt16)val2.m_Value;
                case TypeCode.Int32: return (System.Int32)val1.m_Value >= (System.Int32)val2.m_Value;
                case TypeCode.UInt32: return (System.UInt32)val1.m_Value >= (System.UInt32)val2.m_Value;
                case TypeCode.Int64: return (System.Int64)val1.m_Value >= (System.Int64)val2.m_Value;
                case TypeCode.UInt64: return (System.UInt64)val1.m_Value >= (System.UInt64)val2.m_Value;
                case TypeCode.Single: return (System.Single)val1.m_Value >= (System.Single)val2.m_Value;
                case TypeCode.Double: return (System.Double)val1.m_Value >= (System.Double)val2.m_Value;
                case TypeCode.String:
                    eCompare comp = CVariantValue.CompareLexicoString((string)val1.m_Value, (string)val2.m_Value);
                    return (comp == eCompare.pvEqual) || (comp == eCompare.pvGreater);
            }
            return false;
        }
        public static bool operator <(CVariantValue val1, CVariantValue val2)
        {
            // Defined by swapping the operands, so < follows exactly the same empty, type and
            // Boolean rules as >.
            return val2 > val1;
        }
        public static bool operator <=(CVariantValue val1, CVariantValue val2)
        {
            return val2 >= val1;
        }

        /// <summary>
        /// Ordinal comparison: the first differing code unit decides, and a proper prefix is
        /// smaller. "ab" against "abc" gives pvLess; "abc" against "ab" gives pvGreater.
        /// </summary>
        public static eCompare CompareLexicoString(string str1, string str2)
        {
            int min = Math.Min(str1.Length, str2.Length);
            int i = 0;
            // check all common letters
            for (i = 0; i < min; i++)
                if (str1[i] != str2[i])
                    break;
            // check if all the letters were the same
            if ((i == min) && (str1.Length == str2.Length))
                return eCompare.pvEqual;
            // check differences
            if ((i < str1.Length) && (i < str2.Length))
            {
                // The characters at i are known to differ here, so <= acts as a plain <.
                if (str1[i] <= str2[i])
                    return eCompare.pvLess;
                return eCompare.pvGreater;
            }
            // different length
            if (i == str2.Length)
                return eCompare.pvGreater;
            return eCompare.pvLess;
        }
        /// <summary>
        /// Same walk as CompareLexicoString, but each character goes through Char.ToUpper with the
        /// current culture first: "abc" against "ABD" stops at index 2 and gives pvLess because 'C'
        /// &lt; 'D'.
        /// </summary>
        public static eCompare CompareLexicoNoCaseString(string str1, string str2)
        {
            int min = Math.Min(str1.Length, str2.Length);
            int i = 0;
            // check all common letters
            for (i = 0; i < min; i++)
                if (System.Char.ToUpper(str1[i]) != System.Char.ToUpper(str2[i]))
                    break;
            // check if all the letters were the same
            if ((i == min) && (str1.Length == str2.Length))
                return eCompare.pvEqual;
            // check differences
            if ((i < str1.Length) && (i < str2.Length))
            {
                if (System.Char.ToUpper(str1[i]) <= System.Char.ToUpper(str2[i]))
                    return eCompare.pvLess;
                return eCompare.pvGreater;
            }
            // different length
            if (i == str2.Length)
                return eCompare.pvGreater;
            return eCompare.pvLess;
        }


        public static eCompare CompareNumericString(string str1, string str2)
        {
            // Both strings are parsed as Double; unparseable text gives empty variants, which are
            // then passed to CompareInterval as they are.
            CVariantValue val1 = new CVariantValue(str1, TypeCode.Double);
            CVariantValue val2 = new CVariantValue(str2, TypeCode.Double);
            return val1.CompareInterval(val2);
        }
        /// <summary>
        /// Length decides first, then characters: "9" is less than "10", and "b" is less than "aa".
        /// This gives numeric order for unsigned digit strings without leading zeros.
        /// </summary>
        public static eCompare CompareGenericString(string str1, string str2)
        {
            if (str1.Length != str2.Length)
                if (str1.Length <= str2.Length)
                    return eCompare.pvLess;
                else
                    return eCompare.pvGreater;
            int i = 0;
            for (i = 0; i < str1.Length; i++)
                if (str1[i] != str2[i])
                    break;
            if (i == str1.Length)
                return eCompare.pvEqual;
            if (str1[i] <= str2[i])
                return eCompare.pvLess;
            else
                return eCompare.pvGreater;
        }
        public static eCompare Compare(CVariantValue val1, CVariantValue val2)
        {
            // Differing DataType is reported as its own result before any value comparison; two
            // empty variants share TypeCode.Empty and give pvEqual.
            if (val1.DataType != val2.DataType)
                return eCompare.pvDiffTypes;
            if (val1 == val2)
                return eCompare.pvEqual;
            // Any pair that is neither equal nor greater falls through to pvLess, including
            // unequal Boolean values and NaN against any double.
            if (val1 > val2)
                return eCompare.pvGreater;
            return eCompare.pvLess;
        }

        public override bool Equals(object obj)
        {
            // Delegates to ==, so Equals shares its rules: same type and same value, or both
            // empty.
            return (obj is CVariantValue) && ((CVariantValue)obj == this);
        }
        public override int GetHashCode()
        {
            // Boxed primitives of equal value hash the same, so this matches Equals; every empty
            // variant hashes to 0.
            return (m_Value == null) ? 0 : m_Value.GetHashCode();
        }
        public static bool IsFloatingType(TypeCode typecode)
        {
            return typecode == TypeCode.Double || typecode == TypeCode.Single;
        }
        
        public static bool IsIntegerType(TypeCode typecode)
        {
            // Char counts as an integer type, so char variants pass the IsInteger checks in Or and
            // PleaseABit.
            switch (typecode)
            {
                case TypeCode.Char:	    // Unicode character
                case TypeCode.Byte:        // Digit
                case TypeCode.Int16:       // signed 16-bit integer
                case TypeCode.UInt16:      // unsigned 16-bit integer
                case TypeCode.Int32:       // signed 32-bit integer
                case TypeCode.UInt32:      // unsigned 32-bit integer
                case TypeCode.Int64:       // signed 64-bit integer
                case TypeCode.UInt64:      // unsigned 64-bit integer
                    return true;
            }
            return false;
        }
        public static bool IsBinaryType(TypeCode typecode)
        {
            // Boolean, Char and Byte count as binary types; wider integers do not.
            switch (typecode)
            {
                case TypeCode.Boolean:     // bool value
                case TypeCode.Char:	    // Unicode character
                case TypeCode.Byte:        // Digit
                    return true;
            }
            return false;
        }

        public static bool IsStringType(TypeCode typecode)
        {
            // Char counts as a string type here, although IsString only accepts TypeCode.String.
            return typecode == TypeCode.Char || typecode == TypeCode.String;
        }
        public static bool IsSupportedType(TypeCode typecode)
        {
            // Linear search of the twelve-entry type table; SByte, Decimal, DateTime, Object,
            // DBNull and Empty report false.
            for (int i = 0; i < m_TypeTable.Length; i++)
                if (typecode == m_TypeTable[i].type)
                    return true;
            return false;
        }
        public static bool IsNaN(CVariantValue var)
        {
            // Non-floating and empty values are never NaN; the unboxing cast is picked by
            // DataType, because a boxed float cannot be unboxed as a double.
            if (var.IsFloating == false)
                return false;
            if (var.DataType == TypeCode.Double)
                return Double.IsNaN((double)var.m_Value);
            return Single.IsNaN((float)var.m_Value);
        }
        public static bool IsInfinity(CVariantValue var)
        {
            // Same structure as IsNaN: true for positive or negative infinity of either float
            // width.
            if (var.IsFloating == false)
                return false;
            if (var.DataType == TypeCode.Double)
                return Double.IsInfinity((double)var.m_Value);
            return Single.IsInfinity((float)var.m_Value);
        }
        public static CVariantValue MinValue(TypeCode type)
        {
            // Types with no limit return the shared Empty instance, not a new object.
            object aValue = MinObjValue(type);
            if (aValue == null)
                return CVariantValue.Empty;
            // The limit object already has the requested type, so the constructor stores it
            // without converting.
            return new CVariantValue(aValue, type);
        }
        public static CVariantValue MaxValue(TypeCode type)
        {
            object aValue = MaxObjValue(type);
            if (aValue == null)
                return CVariantValue.Empty;
            return new CVariantValue(aValue, type);
        }

        public bool IsEmpty
        {
            get
            {
                // Empty means m_Value is null; a String variant holding "" is not empty.
                return m_Value == null;
            }
        }
        public bool IsFloating
        {
            get
            {
                // Empty variants are neither floating, integer nor string, because GetTypeCode of
                // null is Empty.
                if (IsEmpty)
                    return false;
                return IsFloatingType(GetTypeCode(m_Value));
            }
        }

        public bool IsInteger
        {
            get
            {
                if (IsEmpty)
                    return false;
                return IsIntegerType(GetTypeCode(m_Value));
            }
        }


        public bool IsString
        {
            get
            {
                if (IsEmpty)
                    return false;
                return GetTypeCode(m_Value) == TypeCode.String;
            }
        }

        public bool IsNull
        {
            get
            {
                // Compares with a new variant holding the null value of the same type: Int32 0,
                // Boolean false and "" count as null. An empty variant also counts, because both
                // sides are empty.
                return this == new CVariantValue(GetTypeCode(m_Value));
            }
        }
        public bool IsValid
        {
            get
            {
                // Only strings are checked, and only when a precision is set; every other type is
                // always valid.
                if ((IsString == false) || (m_Precision == 0.0))
                    return true;
                // Compared against the raw double, so precision 3.5 allows strings of up to 3
                // characters.
                return ((string)m_Value).Length <= m_Precision;
            }
        }

        public eCompare CompareInterval(CVariantValue val, CValueInterval interval)
        {
            return interval.Compare(this, val);
        }
        public eCompare CompareInterval(CVariantValue val)
        {
            // Uses CValueInterval.Empty as the interval.
            return CompareInterval(val, CValueInterval.Empty);
        }

        // BINARY CODES
        public void Or(CVariantValue val)
        {
            // Both values must be integer types of the same type; otherwise the call returns
            // quietly with no change. Byte 0x0C Or Byte 0x03 is computed as Int64 and stored back
            // as Byte 0x0F.
            if (IsInteger == false || IsEqualType(this, val) == false) return; // error
            object aValue1 = Convert(m_Value, TypeCode.Int64);
            if (aValue1 == null) return;
            object aValue2 = Convert(val.m_Value, TypeCode.Int64);
            // A UInt64 above Int64.MaxValue cannot convert to Int64, so such values also leave the
            // variant unchanged.
            if (aValue2 == null) return;
            long lres = (long)aValue1 | (long)aValue2;
            aValue1 = Convert(lres, this.DataType);
            if (aValue1 == null) return;
            m_Value = aValue1;
        }

        //-----------------------------------------------
        //  ACCESSORS
        //-----------------------------------------------

        // Data type of the variant
        public TypeCode DataType
        {
            // The type is read from the stored object on every call, so it changes whenever a
            // conversion replaces m_Value.
            get { return GetTypeCode(m_Value); }
        }
        // Precision used to set float values or limit the string length
        public double Precision
        {
            get { return m_Precision; }
            set
            {
                // Negative precisions are clamped to 0, which RoundPrecision and IsValid treat as
                // no limit.
                if (value < 0.0)
                    m_Precision = 0.0;
                else
                    m_Precision = value;
            }
        }

        //-----------------------------------------------
        //  PUBLIC METHODS
        //-----------------------------------------------

        // Method to reset the Value to the null value of its type
        public void SetNull()
        {
            // Keeps the current type: an Int32 variant becomes 0 and a String variant becomes "".
            // An empty variant stays empty.
            m_Value = Null(GetTypeCode(m_Value));
        }
        // Method to modify the Value (conversion if necessary) 
        public eConvertValue SetConvertValue(CVariantValue val, bool notifyLog)
        {
            // Converts the argument into this variant's current type and keeps the old value on
            // failure; see ConvertFrom.
            return ConvertFrom(val, notifyLog);
        }
        // Method to modify the Value (conversion if necessary) 
        public eConvertValue SetConvertValue(CVariantValue val)
        {
            return ConvertFrom(val, true);
        }
        // Method to modify the Value (conversion if necessary) 
        public eConvertValue SetConvertValue(object objValue)
        {
            // The object is first wrapped as is, through the same-type shortcut, and then
            // converted into this variant's type.
            CVariantValue val = new CVariantValue(objValue);
            return ConvertFrom(val, false);
        }
        // Method to get the variant value (conversion if necessary) 
        public eConvertValue GetConvertValue(ref object objValue)
        {
            // The incoming object acts as the type hint and as the fallback. A null hint takes
            // this value unchanged; a failed conversion, or an empty variant, leaves objValue as
            // it was passed in.
            CVariantValue val = new CVariantValue(objValue);
            eConvertValue convert = val.ConvertFrom(this, false);
            objValue = val.m_Value;
            return convert;
        }
        // Method to get the variant value (conversion if necessary) 
        public eConvertValue GetConvertValue(ref int nValue)
        {
            object objValue = nValue;
            eConvertValue convert = GetConvertValue(ref objValue);
            // The boxed int makes Int32 the target, so on success the result unboxes as int; on
            // failure nValue keeps the caller's value.
            if (convert != eConvertValue.pvFailed) nValue = (int)objValue;
            return convert;
        }
        // Method to get the variant value (conversion if necessary) 
        public eConvertValue GetConvertValue(ref long nValue)
        {
            object objValue = nValue;
            eConvertValue convert = GetConvertValue(ref objValue);
            if (convert != eConvertValue.pvFailed) nValue = (long)objValue;
            return convert;
        }
        // Method to get the variant value (conversion if necessary) 
        public eConvertValue GetConvertValue(ref double fValue)
        {
            object objValue = fValue;
            eConvertValue convert = GetConvertValue(ref objValue);
            if (convert != eConvertValue.pvFailed) fValue = (double)objValue;
            return convert;
        }
        // Method to get the variant value (conversion if necessary) 
        public eConvertValue GetConvertValue(TypeCode type, ref CVariantValue val)
        {
            // val starts as the type's null value, so after a failure it holds 0 or "" rather than
            // being empty. TypeCode.Empty gives an empty val, which simply takes this value.
            val = new CVariantValue(type);
            return val.ConvertFrom(this, false);
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref object objValue)
        {
            // No conversion is done: a non-null hint must match the stored type exactly, while a
            // null hint accepts any value, including empty.
            if ((objValue != null) && (IsEqualType(m_Value, objValue) == false))
                return false;
            objValue = m_Value;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref bool aValue)
        {
            // The boxed argument is only a type hint; an Int64 variant read through the int
            // overload returns false, with no widening or narrowing.
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (bool)objValue;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref System.Byte aValue)
        {
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (System.Byte)objValue;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref int aValue)
        {
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (int)objValue;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref long aValue)
        {
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (long)objValue;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref double aValue)
        {
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (double)objValue;
            return true;
        }
        // Method to get the variant value (only if the type matches) 
        public bool GetValue(ref string aValue)
        {
            object objValue = aValue;
            if (GetValue(ref objValue) == false)
                return false;
            aValue = (string)objValue;
            return true;
        }

        // Method to set the variant value
        public bool SetValue(object objValue)
        {
            // Exact type match only: an Int32 variant rejects an Int64 value. An empty variant
            // accepts only null, so SetConvertValue is needed to give it a first value.
            if (IsEqualType(m_Value, objValue) == false)
                return false;
            m_Value = objValue;
            return true;
        }

        // Method to get the state of one bit of the value
        public CVariantValue PleaseABit(short offset, TypeCode type)
        {
            // With TypeCode.Empty the result uses the variant's own type.
            if (type == TypeCode.Empty)
                type = GetTypeCode(m_Value);
            if (IsInteger == false)
                return new CVariantValue(0, type); // error
            // Negative values cannot convert to UInt64, so they take the same path as non-integer
            // values and give 0.
            object aValue = Convert(m_Value, TypeCode.UInt64);
            if (aValue == null)
                return new CVariantValue(0, type); // error
            ulong ulongValue = (System.UInt64)aValue;
            short sBitMax = 0;
            switch (GetTypeCode(m_Value))
            {
                case TypeCode.Char: sBitMax = 8; break;	    // Unicode character
                case TypeCode.Byte: sBitMax = 8; break;        // Digit
                case TypeCode.Int16: sBitMax = 16; break;       // signed 16-bit integer
                case TypeCode.UInt16: sBitMax = 16; break;      // unsigned 16-bit integer
                case TypeCode.Int32: sBitMax = 32; break;       // signed 32-bit integer
                case TypeCode.UInt32: sBitMax = 32; break;      // unsigned 32-bit integer
                case TypeCode.Int64: sBitMax = 64; break;       // signed 64-bit integer
                case TypeCode.UInt64: sBitMax = 64; break;      // unsigned 64-bit integer
            }
            bool value = false;
            // Offsets outside 0 to width - 1 give 0 instead of throwing: for Int32 value 6 (binary
            // 110), offset 1 tests mask 2 and gives 1, offset 0 gives 0, and offset 40 gives 0.
            if (offset >= 0 && offset < sBitMax)
            {
                System.UInt64 test = (System.UInt64)1 << offset;
                value = ((test & ulongValue) == test);
            }
            // The bit is returned as 1 or 0, converted into the requested type.
            return new CVariantValue(value ? 1 : 0, type);
        }
        // Method to get the state of one bit of the value
        public CVariantValue PleaseABit(short offset)
        {
            return PleaseABit(offset, TypeCode.Empty);
        }
        // Method to get a string which represent the current type used.
        public string GetTypeString()
        {
            // Produces enum names such as "Int32", the same names StringToType looks up, so the
            // twelve supported types round-trip.
            if (IsEmpty)
                return TypeCode.Empty.ToString();
            return GetTypeCode(m_Value).ToString();
        }
        // Method to determine the type of the string. This static method only use the string, not the .NET VARIANT
        public static TypeCode TypeToParse(string szValue, ref char decChar, ref bool hasDigChar)
        {
            // Classifies text by shape only: Int32 for digits with optional three-digit grouping,
            // Double for a decimal separator or exponent form, and String otherwise. The Int32
            // result says nothing about range, so "99999999999" also reports Int32.
            decChar = '\0';
            hasDigChar = false;
            if (szValue == string.Empty)
                return TypeCode.String;
            // Whitespace is trimmed only for this scan; a blank string yields no digits and
            // reports String.
            char[] ch = szValue.Trim().ToCharArray();
            if (ch.Length == 1)
            {
                if (System.Char.IsDigit(ch[0]))
                    return TypeCode.Int32;
                return TypeCode.String;
            }
            char decSeparator = '\0';
            int nindLast = -1;
            int numDecChars = 0;
            int numDigits = 0;
            bool decPost4Digits = false;
            bool bPreMinPlu = false;
            for (int index = 0; index < ch.Length; index++)
            {
                char chValue = ch[index];
                bool bIsDigit = Char.IsDigit(chValue);
                bool bIsDec = (chValue == '.' || chValue == ',');
                if ((bIsDigit == false) && (bIsDec == false))
                {
                    // A sign is allowed only as the first character; a later '-' or '+' falls
                    // through to the String result.
                    if (index == 0)
                        if (chValue == '-' || chValue == '+')
                        {
                            bPreMinPlu = true;
                            continue;
                        }
                    if (chValue == 'E' || chValue == 'e')
                    {
                        // from now, digits are alpha characters
                        if (numDecChars <= 1)
                        {
                            // Exponent form requires exactly one digit before the separator, or
                            // before the E if there is no separator, not counting a leading sign.
                            // "1.5E10" and "-2e5" pass, while "12E5" returns String.
                            int indTmp = (nindLast == -1) ? index : nindLast;
                            if (bPreMinPlu) indTmp -= 1;
                            if ((indTmp == 1) == false) return TypeCode.String;
                            // check next character is a number or '-'
                            if ((index + 1) >= ch.Length) return TypeCode.String;
                            chValue = ch[index + 1];
                            if (Char.IsDigit(chValue) == false)
                            {
                                // After E comes a digit, or a sign followed by at least one more
                                // character; every character from two past the E must be a digit.
                                // This branch returns before decChar and hasDigChar are set.
                                if (chValue != '-' && chValue != '+' || (index + 2) >= ch.Length)
                                    return TypeCode.String;
                            }
                            // all at last must be digits
                            for (int i = (index + 2); i < ch.Length; i++)
                            {
                                if (Char.IsDigit(ch[i]) == false)
                                    return TypeCode.String;
                            }
                            return TypeCode.Double;
                        }
                    }
                    return TypeCode.String;
                }
                else if (bIsDec)
                {
                    // char. + 4 digits no more dec separator more than once for each dec position
                    if (decPost4Digits) return TypeCode.String;
                    if (nindLast == -1)
                    {
                        decSeparator = chValue;
                        nindLast = index;
                    }
                    else
                    {
                        // Repeated separators must be exactly 4 positions apart, three digits
                        // between them: "1.234.567" passes, while "1.23.4" returns String.
                        if (chValue == decSeparator)
                        { if ((index - nindLast) != 4) return TypeCode.String; }
                        else if ((index - nindLast) != 4) return TypeCode.String;
                        else decPost4Digits = true; // next decimal char is not adimited
                        nindLast = index;
                    }
                    numDecChars++;
                }
                else
                    numDigits++;
            }
            // there is no digits
            if (numDigits == 0)
                return TypeCode.String;
            // Several separators of one kind count as grouping, so the last group needs exactly
            // three digits: "1.234.567" is Int32, while "1.234.56" is String.
            if (!decPost4Digits && numDecChars > 0)
                if (numDecChars > 1)
                {
                    // A single separator is taken as decimal, so "1,234" reports Double, matching
                    // ConvertCulture's reading of it as 1.234.
                    if ((ch.Length - nindLast) != 4) return TypeCode.String;
                }
                else if (numDecChars == 1)
                    decPost4Digits = true; // there is only one dec char
            // hasDecChar
            hasDigChar = (numDecChars > 1);
            // return values
            if (decPost4Digits) decChar = ch[nindLast];
            // Int or Float
            if (!decPost4Digits)
                return TypeCode.Int32;
            // decChar is the last separator: '.' for "1,234.5" and ',' for "1.234,5". hasDigChar
            // is true when the text had more than one separator.
            return TypeCode.Double;
        }
        public static TypeCode TypeToParse(string szValue)
        {
            char unsDecChar = '\0';
            bool bHasDigitChars = false;
            // The decimal separator and grouping outputs are discarded; Convert only needs the
            // type.
            return TypeToParse(szValue, ref unsDecChar, ref bHasDigitChars);
        }
        // STATIC function to convert strings to variant values
        public static CVariantValue Parse(string szValue, TypeCode type)
        {
            // Non-string targets are trimmed, so " 42 " parses as 42; String targets keep
            // surrounding blanks.
            if (type != TypeCode.String) szValue = szValue.Trim();
            if ((type != TypeCode.String) && (szValue == string.Empty))
                return new CVariantValue(CVariantValue.Convert(0L, type));
            return new CVariantValue(Convert(szValue, type));
        }
        // non Cultural method to convert strings to variant values
        // if fails return Empty
        public static CVariantValue TryParse(string szValue, TypeCode type)
        {
            // Same steps as Parse: trimming, zero for blank text, and an empty variant when
            // conversion fails.
            if (type != TypeCode.String) szValue = szValue.Trim();
            if ((type != TypeCode.String) && (szValue == string.Empty))
                return new CVariantValue(CVariantValue.Convert(0L, type, true));
            return new CVariantValue(Convert(szValue, type, true));
        }


        public string ToPrecisionString()
        {
            // Works on a rounded copy, so the stored value and precision are left as they are:
            // "abcdef" with precision 3 prints "abc".
            CVariantValue val = CVariantValue.RoundPrecision(this);
            return val.ToString();
        }
        // Determine the type and return a string for that type
        public string ToString(System.Globalization.CultureInfo culture)
        {
            // Empty variants print as cEmptyString, which Convert maps back to empty when the text
            // is parsed.
            if (IsEmpty)
                return CVariantValue.cEmptyString;
            return ToString(m_Value, culture);
        }
        // Determine the type and return a string for that type
        public override string ToString()
        {
            // Uses the culture stored when the class was initialised, so later changes to the
            // thread culture do not affect it.
            return ToString(CVariantValue.m_Culture);
        }
        // Return a string according to the specified format
        public string ToString(string format)
        {
            if (IsEmpty)
                return CVariantValue.cEmptyString;
            try
            {
                // The format string applies only to Double and Single, with the current thread
                // culture; every other type ignores it.
                if (this.DataType == TypeCode.Double)
                {
                    double fValue = (double)m_Value;
                    return fValue.ToString(format);
                }
                if (this.DataType == TypeCode.Single)
                {
                    System.Single fValue = (System.Single)m_Value;
                    return fValue.ToString(format);
                }
                return m_Value.ToString();
            }
            catch (System.Exception)
            {
                // An invalid format string throws a FormatException, and the value then prints as
                // cEmptyString.
                return cEmptyString;
            }
        }
        // Return the value as a culture-invariant string
        public string ToAnsiString()
        {
            // Invariant output writes doubles with a dot, such as "0.1", which Convert and Parse
            // read back without any culture handling.
            return ToString(CultureInfo.InvariantCulture);
        }
        static public string TypeToString(TypeCode type)
        {
            return type.ToString();
        }
        /// <summary>
        /// Exact, case-sensitive lookup in the type table: "Int32" gives TypeCode.Int32, while
        /// "int32", "Decimal" or "Empty" give TypeCode.Empty.
        /// </summary>
        static public TypeCode StringToType(string type)
        {
            for (int i = 0; i < m_TypeTable.Length; i++)
                if (m_TypeTable[i].name == type)
                    return m_TypeTable[i].type;
            return TypeCode.Empty;
        }

        //-----------------------------------------------
        //  STATIC STRUCTURES
        //-----------------------------------------------

        // STATIC structure
        protected struct TTypeTableItem
        {
            /// <summary>
            /// Name and type code for each type-table entry, so text can be mapped back to a type.
            /// </summary>
            public String name;
            public TypeCode type;
            public TTypeTableItem(String name, TypeCode type)
            {
                this.name = name;
                this.type = type;
            }
        }

        //-----------------------------------------------
        //  CONSTANTS
        //-----------------------------------------------

        public enum eOverwrite
        {
            pvNoOverwrite = 0x0,
            pvConvert = 0x01,
            pvOverwriteEmpty = 0x02,
            /// <summary>
            /// Bit flags: 0x3 is pvConvert | pvOverwriteEmpty.
            /// </summary>
            pvOverwrite = 0x3,
        }

        public enum eConvertValue
        {
            /// <summary>
            /// pvSucceeded means the value was taken without conversion, and pvTypeChanged means a
            /// conversion ran. Callers treat anything other than pvFailed as success.
            /// </summary>
            pvFailed = 0,
            pvTypeChanged = 1,
            pvSucceeded = 2,
        }

        public enum eCompare
        {
            /// <summary>
            /// Compare and the string comparers here produce only pvEqual, pvLess, pvGreater and
            /// pvDiffTypes; CompareInterval returns whatever CValueInterval.Compare gives.
            /// </summary>
            pvNonCompare = 0,
            pvEqual = 1,
            pvEpsilon = 2,
            pvNotEqual = 3,
            pvLess = 4,
            pvGreater = 5,
            pvDiffTypes = 6,
        }

    }
}
