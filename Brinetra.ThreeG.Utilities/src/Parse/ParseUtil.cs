using System;
using System.Diagnostics;
using System.Globalization;

namespace Brinetra.ThreeG.Utilities.Parse
{
  /// <summary>
  /// This is a collection of TryParse[..] functions that do not throw any exceptions 
  /// when they fail to parse the specified values.
  /// </summary>
  public static class ParseUtil
  {
    /// <summary>
    /// Converts the specified string representation of a number to its 32-bit signed integer 
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 32-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out int result)
    {
      // A null or empty string returns false with 0 and never reaches Convert, which would itself
      // turn null into 0 without an error.
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Convert.ToInt32 parses with the current thread culture, so group and sign characters
          // follow that culture. Overflow, such as "2147483648", is caught below and reported as
          // false.
          result = Convert.ToInt32(s);
          success = true;
        }
        catch
        {
        }
      }

      // Any exception from Convert is swallowed, so format errors and overflow both end here with
      // result still 0.
      return success;
    }

    /// <summary>
    /// Converts the string representation of a number in a specified culture specific format 
    /// to its 32-bit signed integer equivalent and returns a value that indicates whether the
    /// conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="style">A bitwise combination of enumeration values that indicate the 
    /// permitted format of s. A typical value to specify is System.Globalization.NumberStyles.Integer. </param>
    /// <param name="provider">An object that supplies culture-specific formatting information about s. </param>
    /// <param name="result">When this method returns, contains the the 32-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, NumberStyles style, IFormatProvider provider, out int result)
    {
      // Unlike the overload without a style, this one has no null or empty check; Int32.Parse
      // throws on null and the catch turns that into false.
      bool success = false;
      try
      {
        // The style decides what is accepted, e.g. NumberStyles.HexNumber lets "FF" give 255,
        // while plain Integer rejects it.
        result = Int32.Parse(s, style, provider);
        success = true;
      }
      catch
      {
        // result must be assigned on every path before returning, so the catch sets it to 0 as
        // well.
        result = 0;
      }

      return success;
    }

    /// <summary>
    /// Converts the string representation of a number in a specified culture specific format 
    /// to its 32-bit signed integer equivalent and returns a value that indicates whether the
    /// conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="style">A bitwise combination of enumeration values that indicate the 
    /// permitted format of s. A typical value to specify is System.Globalization.NumberStyles.Integer. </param>
    /// <param name="result">When this method returns, contains the the 32-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    static public bool TryParse(String s, NumberStyles style, out int result)
    {
      bool success = false;
      try
      {
        // With no provider, Int32.Parse uses the current thread culture for signs and separators.
        result = Int32.Parse(s, style);
        success = true;
      }
      catch
      {
        result = 0;
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 8-bit unsigned integer 
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 8-bit unsigned 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out byte result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Values outside 0 to 255, for example "256" or "-1", throw OverflowException and return
          // false with 0.
          result = Convert.ToByte(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 16-bit signed integer 
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 16-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out short result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Accepted range is -32768 to 32767; anything beyond it fails rather than wrapping.
          result = Convert.ToInt16(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 64-bit signed integer 
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 64-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out long result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Decimal points are not accepted, so "1.5" fails instead of being rounded.
          result = Convert.ToInt64(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its decimal equivalent 
    /// and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the decimal value equivalent of the 
    /// number contained in s or 0, if the conversion fails. The conversion fails if the s parameter
    /// is null or is in an invalid format.</param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out decimal result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Decimal keeps about 28 to 29 significant digits, and values beyond roughly 7.9e28
          // overflow and fail.
          result = Convert.ToDecimal(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its single precision 
    /// floating point number equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the single precision 
    /// floating point equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out float result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Single accepts exponent notation such as "1e30"; the value may lose precision, e.g.
          // "0.1" becomes the nearest float to 0.1.
          result = Convert.ToSingle(s);
          success = true;
        }
        catch
        {
        }
      }
      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its double precision 
    /// floating point number equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the double precision 
    /// floating point equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out double result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Double accepts exponent notation such as "1e30"; the decimal separator depends on the
          // current culture.
          result = Convert.ToDouble(s);
          success = true;
        }
        catch
        {
        }
      }
      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 8-bit signed integer 
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 8-bit signed 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out sbyte result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Accepted range is -128 to 127.
          result = Convert.ToSByte(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 32-bit unsigned 
    /// integer  equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 32-bit unsigned 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out uint result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Negative input such as "-1" throws OverflowException and returns false instead of
          // wrapping to a large unsigned value.
          result = Convert.ToUInt32(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a number to its 64-bit unsigned 
    /// integer  equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 64-bit unsigned 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out ulong result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Accepted range is 0 to 18446744073709551615; a leading minus sign makes the parse
          // fail.
          result = Convert.ToUInt64(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }


    /// <summary>
    /// Converts the specified string representation of a number to its 16-bit unsigned 
    /// integer  equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the 16-bit unsigned 
    /// integer value equivalent of the number contained in s or 0, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out ushort result)
    {
      bool success = false;
      result = 0;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Accepted range is 0 to 65535.
          result = Convert.ToUInt16(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a date/time to its datetime
    /// equivalent and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a number to convert. </param>
    /// <param name="result">When this method returns, contains the the datetime value equivalent 
    /// of the of the date/time contained in s or DateTime.MinValue, if the conversion
    /// fails. The conversion fails if the s parameter is null, or is in an invalid format.
    /// This parameter is passed uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out DateTime result)
    {
      bool success = false;
      // DateTime.MinValue, not a zero number, is what a failed parse leaves behind, so callers can
      // test for it.
      result = DateTime.MinValue;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // The text is read with the current culture's date formats, so "01/02/2020" can give
          // different dates on different machines.
          result = Convert.ToDateTime(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }

    /// <summary>
    /// Converts the specified string representation of a boolean  to its boolean equivalent 
    /// and returns a value that indicates whether the conversion succeeded.
    /// </summary>
    /// <param name="s">A string containing a boolean (true/false) to convert. </param>
    /// <param name="result">When this method returns, contains the the bool value equivalent 
    /// of the of the boolean contained in s or false, if the conversion fails. The conversion 
    /// fails if the s parameter is null, or is in an invalid format. This parameter is passed 
    /// uninitialized. </param>
    /// <returns>true if s is converted successfully; otherwise, false.</returns>
    [DebuggerNonUserCode()]
    static public bool TryParse(String s, out bool result)
    {
      bool success = false;
      result = false;

      if (!String.IsNullOrEmpty(s))
      {
        try
        {
          // Only "True" or "False" in any letter case, with surrounding white space allowed, are
          // accepted; "1", "yes" and similar fail.
          result = Convert.ToBoolean(s);
          success = true;
        }
        catch
        {
        }
      }

      return success;
    }
  }
}
