using System.Windows.Forms;

namespace Codecs
{
	/// <summary>
	/// This class has only static helpers and a public parameterless constructor, so other classes
	/// can derive from it.
	/// </summary>
	class TextCodec
	{
	    public TextCodec()
	    {
	    }

	    public static string DefaultLabel()
	    {
	        return "";
	    }

	    public static string EncodeBytes(byte[] b)
	    {
	        return System.Convert.ToBase64String(b);
	    }

	    public static bool IsNullValue(object b)
	    {
	        return b == null || b is System.DBNull;
	    }

	    public static void WriteText(string b)
	    {
	    }

	    public static byte[] DecodeText(string b)
	    {
	        return System.Convert.FromBase64String(b);
	    }
	}
}
