using System.Text;

namespace NetMf.CommonExtensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// Replace a given char with a specified char
        /// </summary>
        /// <param name="content">String that holds data</param>
        /// <param name="find">char that needs to be removed</param>
        /// <param name="replace">char that need to be inserted</param>
        /// <returns>string with content</returns>
        public static string Replace(this string content, string find, string replace)
        {
            // An empty find string has length zero, so IndexOf matches at 0 forever and the loop
            // never ends; callers must pass a non-empty find.
            int startIndex = 0;
            int findLen = find.Length;

            var index = content.IndexOf(find, startIndex);

            StringBuilder sb = new StringBuilder();
            string tempStr = content;

            // Each match is cut off the front of tempStr, so searching again from 0 never revisits
            // replaced text. "aXa" with find "a", replace "b" gives "bXb".
            while (!((index = tempStr.IndexOf(find, startIndex)) < 0))
            {
                sb.Append(tempStr.Substring(0, index));
                sb.Append(replace);
                tempStr = tempStr.Substring(index + findLen, tempStr.Length - (index + findLen));
            }

            sb.Append(tempStr);

            return sb.ToString();
        }
    }
}
