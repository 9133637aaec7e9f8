/*
 * Turns stored setting values into a bool or a SheetType: ParseValue does the matching, and the
 * two typed helpers cast its result. A null value yields null, which those casts cannot unbox, so
 * they throw.
 */
using System;

namespace PEOfficeAddIn.Util.Converter
{
    internal static class StateConv
    {
        public static bool ToBool(ValueType valueType, object value)
        {
            return (bool)ParseValue(valueType, value);
        }

        public static SheetType ToSheetType(ValueType valueType, object value)
        {
            return (SheetType)ParseValue(valueType, value);
        }

        public static object ParseValue(ValueType valueType, object value)
        {
            if (value == null)
            {
                return null;
            }
            if (valueType == ValueType.TypeBool)
            {
                bool r;
                // Text that is not a boolean leaves r false.
                bool.TryParse(value.ToString(), out r);
                return r;
            }
            else if (valueType == ValueType.TypeSheet)
            {
                // Compares case-insensitively against the names of the SheetType values 0 to 2; a
                // name that matches none of them gives Workbook.
                for (int i = 0; i < 3; i++)
                {
                    if (((SheetType)i).ToString().ToLower() == value.ToString().ToLower())
                    {
                        return (SheetType)i;
                    }
                }
                return SheetType.Workbook;
            }
            return null;
        }
    }
}
