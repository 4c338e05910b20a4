/*
 * Parses a compact column code into a column type, a nullability flag and a size. The first letter
 * picks the type and its case picks nullability, while the remaining characters give the size,
 * with -1 when the second character is '0' or the rest is not a number. Equality and hashing both
 * compare the ToString text.
 */
using System;

namespace MSIEditor.Utility
{
    public enum MSIColumnType
    {
        String, Integer, Binary, TemporaryString, TemporaryInteger, TemporaryObject
    }

    public class ColumnTag
    {
        private readonly string rawString;

        private MSIColumnType type;

        private bool nullable;

        private int sizeInBits;

        public ColumnTag(string rawString)
        {
            this.rawString = rawString;
            FillData();
        }

        public MSIColumnType Type
        {
            get { return type; }
            set { type = value; }
        }

        public bool Nullable
        {
            get { return nullable; }
            set { nullable = value; }
        }

        public int SizeInBits
        {
            get { return sizeInBits; }
            set { sizeInBits = value; }
        }

        private void FillData()
        {
            // Letters are tested in this order, ignoring case. A first letter that matches none
            // leaves type at its default, String.
            if (rawString.StartsWith("s", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.String;
            else if (rawString.StartsWith("i", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.Integer;
            else if (rawString.StartsWith("v", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.Binary;
            else if (rawString.StartsWith("g", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.TemporaryString;
            else if (rawString.StartsWith("j", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.TemporaryInteger;
            else if (rawString.StartsWith("o", StringComparison.CurrentCultureIgnoreCase))
                this.type = MSIColumnType.TemporaryObject;

            // Uppercase means nullable: "S255" is nullable and "s72" is not. The code needs at
            // least two characters; shorter input throws here or below, outside the try.
            this.nullable = char.IsUpper(rawString[0]);

            // "s0" gives -1 without parsing.
            if (rawString[1] == '0')
                this.sizeInBits = -1;
            else
            {
                try
                {
                    // Everything after the first letter is parsed, so "i2" gives 2 and "S255"
                    // gives 255.
                    this.sizeInBits = int.Parse(rawString.Substring(1));
                }
                catch (Exception ex)
                {
                    // A failed parse, such as "s7x", is logged to the event log and the file with
                    // no message box, and the size becomes -1.
                    ExceptionHandelling.HandleException(ex, SeverityType.ContinueNoMessage);
                    this.sizeInBits = -1;
                }
            }
        }

        public override string ToString()
        {
            // Example: "String, Nullable, 255".
            return type + ", " + (nullable ? "Nullable" : "Not Nullable") + ", " + sizeInBits;
        }

        public override bool Equals(object obj)
        {
            // Compares the parsed description with obj's text, as GetHashCode hashes it; obj must
            // not be null.
            return ToString().Equals(obj.ToString());
        }

        /// <summary>
        /// Hashing the same text Equals compares keeps equal tags hashing alike. Changing a
        /// property through its setter changes the hash.
        /// </summary>
        public override int GetHashCode()
        {
            return ToString().GetHashCode();
        }
    }
}
