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
	        return "";
	    }

	    public static bool IsNullValue(object b)
	    {
	        return true;
	    }

	    public static void WriteText(string b)
	    {
	    }

	    public static byte[] DecodeText(string b)
	    {
	        return null;
	    }
	}
}
