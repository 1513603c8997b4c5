// Stand-in for the C# side of the UTJ FrameCapturer plug-in around its native library (fccore):
// the encoder types and settings that src/UTJ names. No audio or video is encoded.
namespace UTJ.FrameCapturer
{
	public static class AudioEncoder
	{
		public enum Type { Wave, Ogg, Flac }
	}

	public static class fcAPI
	{
		public struct fcWaveConfig { public static fcWaveConfig default_value { get { return new fcWaveConfig(); } } }
		public struct fcOggConfig { public static fcOggConfig default_value { get { return new fcOggConfig(); } } }
		public struct fcFlacConfig { public static fcFlacConfig default_value { get { return new fcFlacConfig(); } } }

		/// Nothing is deleted asynchronously here, so there is nothing to wait for.
		public static void fcWaitAsyncDelete() { }
	}
}
