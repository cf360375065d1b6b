/*
 * Defines ExtensionAttribute, which the C# compiler needs under this name to emit extension
 * methods on a framework that lacks it. Also defines StringUtility, whose Format replaces indexed
 * placeholders such as "{0}" or "{1:X}" in a format string with the given arguments. Format first
 * checks that single braces alternate between open and close. It then walks the string, copying
 * literal text with "{{" and "}}" turned into single braces, and appends each placeholder's
 * argument through FormatParameter. Malformed braces or a non-numeric index end in a
 * FormatException.
 */
using System;
using System.Text;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Enables extended language syntax for providing additional context to the compiler.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Class | AttributeTargets.Method)]
    public sealed class ExtensionAttribute : Attribute
    {
        /// <summary>
        /// Creates an instance of the <see cref="ExtensionAttribute"/> class.
        /// </summary>
        public ExtensionAttribute()
        {
        }
    }
}

namespace NetMf.CommonExtensions
{
    public abstract class StringUtility
    {
        /// <summary>
        /// True for null or a zero-length string; a string of spaces is not empty.
        /// </summary>
        public static bool IsNullOrEmpty(string str)
        {
            if (str == null || str == String.Empty) return true;
            return false;
        }
        
        public static string Format(string format, object arg)
        {
            // Wraps the single argument in an array and uses the general overload.
            return Format(format, new object[] { arg });
        }
        public static string Format(string format, params object[] args)
        {

            // Checks
            if (format == null) throw new ArgumentNullException("format");
            if (args == null) throw new ArgumentNullException("args");

            // Checking whether curly braces are correctly used in format string
            ValidateFormatString(format);
            StringBuilder output = new StringBuilder();


            // startIndex marks the first character not yet copied to output, and
            // curlyBraceOpenIndex is where the search for the next '{' resumes. Trace for "{{a}}
            // {0}" with 5: the "{{" at 0 is skipped, the '{' at 6 pairs with the '}' at 8, "{{a}}
            // " is copied as "{a} ", "5" is appended, and startIndex becomes 9, the end, giving
            // "{a} 5".
            int startIndex = 0;
            int curlyBraceOpenIndex = 0;

            while (curlyBraceOpenIndex >= 0)
            {


                curlyBraceOpenIndex = format.IndexOf('{', curlyBraceOpenIndex);
                if (curlyBraceOpenIndex >= 0)
                {
                    // A '{' as the last character can start neither an escape nor a placeholder.
                    if (curlyBraceOpenIndex == format.Length - 1)
                    {
                        throw new FormatException(FormatException.ERROR_MESSAGE);
                    }
                    else
                    {
                        // check for duoble open curly brace
                        if (format[curlyBraceOpenIndex + 1] == '{')
                        {
                            // Jumps past an escaped "{{"; its text is copied later with the
                            // literal run that contains it.
                            curlyBraceOpenIndex += 2;
                        }
                        else
                        {
                            bool parameterFound = false;
                            int curlyBraceCloseIndex = format.IndexOf('}', curlyBraceOpenIndex);
                            // Searches for the first single '}' after the brace, stepping over
                            // "}}" pairs; if none is found, IndexOf gives -1, the loop stops and
                            // the missing close throws below.
                            while (curlyBraceCloseIndex > curlyBraceOpenIndex)
                            {
                                if (curlyBraceCloseIndex < format.Length - 1 && format[curlyBraceCloseIndex + 1] == '}')
                                {
                                    // Duoble closge curly brace found
                                    curlyBraceCloseIndex += 2;
                                }
                                else
                                {
                                    if (curlyBraceOpenIndex != startIndex)
                                    {
                                        // Append plain text
                                        string plainText = format.Substring(startIndex, curlyBraceOpenIndex - startIndex);
                                        plainText = plainText.Replace("{{", "{");
                                        plainText = plainText.Replace("}}", "}");
                                        output.Append(plainText);
                                    }

                                    // Append parameter 
                                    string parameter = format.Substring(curlyBraceOpenIndex, curlyBraceCloseIndex - curlyBraceOpenIndex + 1);
                                    // A two-character placeholder, "{}", appends nothing but is
                                    // still consumed.
                                    if (parameter.Length >= 3) // i.e."{0}", or "{0,0}" or {0:x}
                                    {
                                        parameter = parameter.Substring(1, parameter.Length - 2); // Strip curly braces

                                        // Text after ':' is the format, such as "X" in "{1:X}"; an
                                        // index part that is not an integer throws, and an index
                                        // past the end of args throws from the array access.
                                        string[] parts = parameter.Split(':');
                                        string formatString = string.Empty;

                                        // Get the format string
                                        if (parts.Length == 2)
                                        {
                                            formatString = parts[1]; // can be only "x". "X" for example
                                        }

                                        int argIndex = 0;
                                        if (Parse.TryParseInt(parts[0], out argIndex))
                                        {
                                            output.Append(FormatParameter(args[argIndex], formatString));
                                        }
                                        else
                                        {
                                            throw new FormatException(FormatException.ERROR_MESSAGE);
                                        }
                                    }

                                    // Preparing for normal append
                                    startIndex = curlyBraceCloseIndex + 1;
                                    parameterFound = true;

                                    curlyBraceOpenIndex = curlyBraceCloseIndex + 1;
                                    break;
                                }

                                curlyBraceCloseIndex = format.IndexOf('}', curlyBraceCloseIndex);
                            }

                            if (!parameterFound)
                            {
                                throw new FormatException(FormatException.ERROR_MESSAGE);
                            }
                        }
                    }
                }
            }

            // Copies the literal tail after the last placeholder with the same unescaping; a
            // format with no placeholders is copied whole here.
            if (startIndex != format.Length)
            {
                output.Append(format.Substring(startIndex, format.Length - startIndex).Replace("{{", "{").Replace("}}", "}"));
            }

            return output.ToString();
        }

        /// <summary>
        /// Scans every brace, skipping doubled pairs, and requires single braces to alternate '{'
        /// then '}', starting with '{': "a}b" throws at the '}', and "{0" throws after the scan
        /// because a '}' is still expected.
        /// </summary>
        private static void ValidateFormatString(string format)
        {
            char currentCurlyBrace = '{';
            int curlyBraceIndex = 0;
            while ((curlyBraceIndex = format.IndexOfAny(new char[] { '{', '}' }, curlyBraceIndex)) >= 0)
            {
                if (curlyBraceIndex < format.Length - 1 && format[curlyBraceIndex] == format[curlyBraceIndex + 1])
                {
                    curlyBraceIndex += 2;
                }
                else
                {
                    if (format[curlyBraceIndex] != currentCurlyBrace)
                    {
                        throw new FormatException(FormatException.ERROR_MESSAGE);
                    }
                    curlyBraceIndex++;
                    if (currentCurlyBrace == '{') currentCurlyBrace = '}';
                    else currentCurlyBrace = '{';
                }
            }

            if (currentCurlyBrace == '}')
            {
                throw new FormatException(FormatException.ERROR_MESSAGE);
            }
        }

        /// <summary>
        /// An empty format uses plain ToString; otherwise IFormattable values get ToString(format,
        /// null), each listed boxed type gets its own ToString(format), and any other type ignores
        /// the format.
        /// </summary>
        private static string FormatParameter(object p, string formatString)
        {
            if (formatString == string.Empty)
                return p.ToString();

            if (p is IFormattable)
            {
                return ((IFormattable)p).ToString(formatString, null);
            }
            else if (p is DateTime)
            {
                return ((DateTime)p).ToString(formatString);
            }
            else if (p is double)
            {
                return ((double)p).ToString(formatString);
            }
            else if (p is short)
            {
                return ((short)p).ToString(formatString);
            }
            else if (p is int)
            {
                return ((int)p).ToString(formatString);
            }
            else if (p is long)
            {
                return ((long)p).ToString(formatString);
            }
            else if (p is sbyte)
            {
                return ((sbyte)p).ToString(formatString);
            }
            else if (p is float)
            {
                return ((float)p).ToString(formatString);
            }
            else if (p is ushort)
            {
                return ((ushort)p).ToString(formatString);
            }
            else if (p is uint)
            {
                return ((uint)p).ToString(formatString);
            }
            else if (p is ulong)
            {
                return ((ulong)p).ToString(formatString);
            }


            return p.ToString();
        }

    }
}
