/*
 * Static helpers that convert between byte arrays and Base64 text and test for null or
 * database-null values; SpinButtonHelper derives from this class.
 */
using System.Windows.Forms;

namespace Codecs
{
	class TextCodec
	{
	    public TextCodec()
	    {
	    }

	    public static string DefaultLabel()
	    {
	        return "";
	    }

	    public static string EncodeBytes(byte[] bytes)
	    {
	        return System.Convert.ToBase64String(bytes);
	    }

	    public static bool IsNullValue(object value)
	    {
	        // DBNull.Value is how ADO.NET marks an empty column, so it counts as no value just
	        // like null.
	        return value == null || value is System.DBNull;
	    }

	    public static void WriteText(string text)
	    {
	    }

	    public static byte[] DecodeText(string text)
	    {
	        return System.Convert.FromBase64String(text);
	    }
	}
}
