/*
 * Reads the first two command-line texts and prints what TypeToParse makes of each, with the
 * decimal character and whether digit groups were found. It also prints each text's value after
 * Parse to Double. It then compares the two raw texts with CompareNumericString. When a third
 * argument is given, it compares the two parsed values within that tolerance.
 */
using System;
using System.Globalization;
using LANTAVIA.Libraries.Core;

//-----------------------------------------------------------------------
//	Example: reads two texts as numbers and compares them, within a
//	tolerance where one is given.
//
//	dotnet run --project example -- TEXT1 TEXT2 [TOLERANCE]
//-----------------------------------------------------------------------
class Program
{
    static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.WriteLine("usage: dotnet run --project example -- TEXT1 TEXT2 [TOLERANCE]");
            // A non-zero exit code tells the shell that too few arguments were given.
            return 1;
        }
        CVariantValue[] values = new CVariantValue[2];
        for (int i = 0; i < 2; i++)
        {
            char decChar = '\0';
            bool hasDigChar = false;
            TypeCode type = CVariantValue.TypeToParse(args[i], ref decChar, ref hasDigChar);
            // The text is parsed to Double whatever type TypeToParse suggested, so both values can
            // later be compared within a tolerance.
            values[i] = CVariantValue.Parse(args[i], TypeCode.Double);
            // A decChar still at '\0' is printed as nothing, not as a control character.
            Console.WriteLine("{0}: TypeToParse {1} (decimal '{2}', groups {3}); as Double: {4} {5}",
                args[i], type, decChar == '\0' ? "" : decChar.ToString(), hasDigChar,
                values[i].DataType, values[i].ToAnsiString());
        }
        Console.WriteLine("CompareNumericString: {0}", CVariantValue.CompareNumericString(args[0], args[1]));
        if (args.Length > 2)
        {
            // The tolerance is read with the invariant culture, so it must use a decimal point.
            // double.Parse throws FormatException on an unreadable third argument.
            CValueInterval interval = new CValueInterval(double.Parse(args[2], CultureInfo.InvariantCulture));
            Console.WriteLine("CompareInterval within {0}: {1}", args[2], values[0].CompareInterval(values[1], interval));
        }
        return 0;
    }
}
