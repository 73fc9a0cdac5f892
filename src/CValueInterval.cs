using System;

//-----------------------------------------------------------------------
//	CLASS CValueInterval
//
//  REFERENCES:
//     - CVariantValue
//
//  DESCRIPTION:
//	   Tolerance within which two values count as equal
//
//-----------------------------------------------------------------------
namespace LANTAVIA.Libraries.Core
{
    /// <summary>
    /// Both values are read as Double; a difference no larger than the tolerance is pvEpsilon.
    /// </summary>
    [Serializable]
    public class CValueInterval
    {
        //-----------------------------------------------
        //  STATIC MEMBERS
        //-----------------------------------------------

        /// STATIC: empty interval, values compared exactly
        static public readonly CValueInterval Empty = new CValueInterval(0.0);

        //-----------------------------------------------
        //  ATTRIBUTES
        //-----------------------------------------------

        /// MEMBER: Tolerance of the interval
        private double m_Tolerance = 0.0;

        //-----------------------------------------------
        //  CONSTRUCTORS
        //-----------------------------------------------

        /// Constructor
        public CValueInterval(double fTolerance)
        {
            m_Tolerance = fTolerance;
        }

        //-----------------------------------------------
        //  PUBLIC METHODS
        //-----------------------------------------------

        // Method to compare two values within the tolerance
        public CVariantValue.eCompare Compare(CVariantValue val1, CVariantValue val2)
        {
            double fValue1 = 0.0;
            double fValue2 = 0.0;
            if ((val1.GetConvertValue(ref fValue1) == CVariantValue.eConvertValue.pvFailed) ||
                (val2.GetConvertValue(ref fValue2) == CVariantValue.eConvertValue.pvFailed))
                return CVariantValue.eCompare.pvNonCompare;
            if (fValue1 == fValue2)
                return CVariantValue.eCompare.pvEqual;
            if (Math.Abs(fValue1 - fValue2) <= m_Tolerance)
                return CVariantValue.eCompare.pvEpsilon;
            if (fValue1 > fValue2)
                return CVariantValue.eCompare.pvGreater;
            return CVariantValue.eCompare.pvLess;
        }
    }
}
