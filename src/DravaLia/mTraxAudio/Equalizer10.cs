/*
 * A ten-band equalizer for one channel, built on a single BASS_FX peaking-EQ effect whose band i
 * is centred on Frequencies[i]. Every gain written goes both into lastGains and into the effect.
 * After Dispose removes the effect, GetBandGain answers from lastGains, so a caller can still read
 * the old gains and pass them to a new channel's equalizer.
 */
using System;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Fx;

namespace DravaLia.mTraxAudio
{
	public class Equalizer10
	{
		#region member attributes
		/// <summary>
		/// The centre frequency of each band, in Hz.
		/// </summary>
		internal static readonly float[] Frequencies = { 31, 62, 125, 250, 500, 1000, 2000, 4000, 8000, 16000 };
		private float[] lastGains;
		private int fxEQ;
		private int streamHandle;
		#endregion 

		#region constructors
		/// <summary>
		/// The chained constructor first adds the effect with every band at 0 dB; Set then copies
		/// and applies the given gains.
		/// </summary>
		internal Equalizer10(int streamHandle, float[] gains) : this(streamHandle)
        {
            Set(gains);
        }

		internal Equalizer10(int streamHandle)
        {
            this.streamHandle = streamHandle;
            lastGains = new float[Frequencies.Length];
            // One effect carries all ten bands; each band is addressed by its lBand index.
            fxEQ = Bass.BASS_ChannelSetFX(streamHandle, BASSFXType.BASS_FX_BFX_PEAKEQ, 0);
            ApplyGains(fxEQ, lastGains);
        }
		#endregion

		#region public methods
        public void Dispose()
        {
            if (fxEQ != 0)
            {
                Bass.BASS_ChannelRemoveFX(streamHandle, fxEQ);
                fxEQ = 0;
            }
        }

		/// <summary>
		/// Reads the band's gain from the effect, or from the last gains once it is removed.
		/// </summary>
		public float GetBandGain(int band)
		{
			if (fxEQ == 0)
			{
				return lastGains[band];
			}
			BASS_BFX_PEAKEQ eq = new BASS_BFX_PEAKEQ();
			eq.lBand = band;
			Bass.BASS_FXGetParameters(fxEQ, eq);
			return eq.fGain;
		}

		public void Set(float[] gains)
		{
			// Copies exactly Frequencies.Length values, so an array shorter than ten throws
			// ArgumentException.
			Array.Copy(gains, lastGains, lastGains.Length);
			ApplyGains(fxEQ, lastGains);
		}

		public void SetBandGain(int band, float gain)
		{
			// A band outside 0 to 9 throws IndexOutOfRangeException here, before the effect is
			// touched.
			lastGains[band] = gain;
			SetSingleBand(fxEQ, band, gain);
		}
        #endregion	

        #region private methods
        private void ApplyGains(int fx, float[] gains) 
        {
            for (int band = 0; band < gains.Length; band++)
            {
                SetSingleBand(fx, band, gains[band]);
            }
        }

        // This function changes the gain of one band, in dB.
        private void SetSingleBand(int fx, int band, float gain) 
        {
            BASS_BFX_PEAKEQ eq = new BASS_BFX_PEAKEQ();
            eq.lBand = band;
            eq.fCenter = Frequencies[band];
            eq.fBandwidth = 1f;
            eq.fGain = gain;
            Bass.BASS_FXSetParameters(fx, eq);
        }
        #endregion
	}
}
