using Un4seen.Bass;

namespace DravaLia.mTraxAudio
{
	/// <summary>
	/// An equalizer bound to the single BASS stream handle given at construction.
	/// </summary>
	public class Equalizer10
	{
		#region member attributes
		private float[] lastGains;
		private int fxEQ;
		private int streamHandle;
		#endregion 

		#region constructors
		/// <summary>
		/// These constructors are internal, so only code in this assembly can create an equalizer.
		/// The gains array gives the starting band gains.
		/// </summary>
		internal Equalizer10(int streamHandle, float[] gains)
        { }

		internal Equalizer10(int streamHandle)
        { }
		#endregion

		#region public methods
        /// <summary>
        /// This is not an IDisposable implementation, so it has to be called explicitly when the
        /// stream is released.
        /// </summary>
        public void Dispose()
        { }

		public float GetBandGain(int band)
		{
			return 0.0f;
		}

		public void Set(float[] gains)
		{}

		public void SetBandGain(int band, float gain)
		{ }
        #endregion	

        #region private methods
        private void ApplyGains(int fx, float[] gains) 
        { }

        // This function changes the gain
        private void SetSingleBand(int fx, float gain) 
        { }
        #endregion
	}
}
