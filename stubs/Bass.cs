// Stand-in for the BASS audio library and its .NET wrapper (Un4seen.Bass), which cannot be had
// here. It is the audio engine and the sound device, with no sound output.
namespace Un4seen.Bass
{
    public enum BASSAttribute
    {
        BASS_ATTRIB_TEMPO = 0x10000
    }

    public static class Bass
    {
        public static bool BASS_ChannelSetAttribute(int handle, BASSAttribute attrib, float value)
        {
            return false;
        }
    }
}

namespace Un4seen.Bass.Misc
{
    public class DSP_Gain
    {
    }

    public class DSP_Pan
    {
    }

    public class Visuals
    {
    }
}

namespace Un4seen.Bass.AddOn.Enc
{
    public static class BassEnc
    {
    }
}

namespace Un4seen.Bass.AddOn.Midi
{
    public static class BassMidi
    {
    }
}
